/*
 * Builds the account and player entities on construction, giving each one the saved strings that
 * its Set_ methods can load.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实体管理类
/// 创建账户和玩家实体，从 PlayerPrefs 读出实体存过的属性（键：实体类名_属性名），交给 Entity.initData
/// </summary>
public class EntityManager
{
    /// <summary>
    /// 玩家（Avatar实体）
    /// </summary>
    public Entity Player;
    /// <summary>
    /// 当前的场景实体
    /// </summary>
    public Space Space;

    public EntityManager()
    {
        // The Account entity is created and loaded, but no reference to it is kept.
        createEntity<Account>();
        Player = createEntity<Avatar>();
    }

    T createEntity<T>() where T : Entity
    {
        string className = typeof(T).Name;
        var _params = new Dictionary<string, object>();
        foreach (var method in typeof(T).GetMethods())
        {
            // For Avatar and Set_coin the key is Avatar_coin. Only keys present in PlayerPrefs
            // enter _params, so unsaved attributes get no entry.
            if (!method.Name.StartsWith("Set_")) continue;
            string key = className + "_" + method.Name.Substring(4);
            if (PlayerPrefs.HasKey(key))
            {
                _params[method.Name.Substring(4)] = PlayerPrefs.GetString(key);
            }
        }
        T entity = new GameObject(className).AddComponent<T>();
        entity.initData(className, _params);
        return entity;
    }
}
