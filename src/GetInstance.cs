/*
 * A lazy per-type singleton: the first Instance() call creates a GameObject named after T and adds
 * T to it.
 */
using UnityEngine;

/// <summary>
/// 单例基类：第一次取用时创建挂着 T 的同名物体
/// </summary>
public class GetInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance()
    {
        if (instance == null)
        {
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return instance;
    }
}
