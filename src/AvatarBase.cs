/*
 * Holds every player attribute in one dictionary keyed by property name, starting at new-player
 * values. Each property reads and writes its own key through CallerMemberName. Setters fire a
 * change event carrying the old value, and the five state properties are clamped first. save_all
 * writes each entry to PlayerPrefs as JSON. The Set_ methods, which EntityManager finds through
 * reflection, deserialize those strings back into the dictionary without firing events.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// 玩家实体的属性
/// 属性改变时发出 Avatar_valueChange_属性名（参数是旧值），
/// save_all 把属性存进 PlayerPrefs，Set_属性名 由 Entity.initData 调用读回存档。
/// </summary>
public class AvatarBase : Entity
{
    /// <summary>
    /// IncludeFields lets the saved data classes round-trip through JSON, because they expose
    /// public fields rather than properties.
    /// </summary>
    static JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// 属性值，初始值就是新玩家的值
    /// </summary>
    Dictionary<string, object> values = new Dictionary<string, object>
    {
        { "coin", 500 }, { "gem", 20 }, { "oil", 10 }, { "exp", 0 }, { "level", 1 },
        { "happy", 100 }, { "healthy", 100 }, { "eat", 100 }, { "sleep", 100 }, { "shit", 100 },
        { "sleeping", false }, { "isNewPlayer", true }, { "lastExitGameTime", 0 }, { "lastClearnHandTime", 0 },
        { "Position", Vector3.zero }, { "inventory", new List<ITEM>() }, { "sceneDataList", new List<SCENEDATA>() },
        { "buyClothesItemList", new List<int>() }, { "buyDecorateItemList", new List<int>() },
        { "CurShowClothesItemList", new List<CLOTHES>() }, { "CurShowDecorateItemList", new List<CUR_SHOW_DEC>() },
    };

    T getValue<T>([CallerMemberName] string name = null)
    {
        // The cast must match the stored type exactly; load keeps each entry's existing type, so a
        // saved coin comes back as a boxed int.
        return (T)values[name];
    }

    void setValue(object value, [CallerMemberName] string name = null)
    {
        // The event fires on every assignment, even when the value is unchanged. Changing a list's
        // contents in place skips the setter and fires nothing.
        object old = values[name];
        values[name] = value;
        KBEngine.Event.fireOut("Avatar_valueChange_" + name, old);
    }

    //状态值在0到100之间
    void setState(int value, [CallerMemberName] string name = null)
    {
        // Example: eat is 95 and gets += 20, so 115 is stored as 100; a result of -5 is stored as
        // 0.
        setValue(System.Math.Clamp(value, 0, 100), name);
    }

    public int coin { get { return getValue<int>(); } set { setValue(value); } }
    public int gem { get { return getValue<int>(); } set { setValue(value); } }
    public int oil { get { return getValue<int>(); } set { setValue(value); } }
    public int exp { get { return getValue<int>(); } set { setValue(value); } }
    public int level { get { return getValue<int>(); } set { setValue(value); } }
    public int happy { get { return getValue<int>(); } set { setState(value); } }
    public int healthy { get { return getValue<int>(); } set { setState(value); } }
    public int eat { get { return getValue<int>(); } set { setState(value); } }
    public int sleep { get { return getValue<int>(); } set { setState(value); } }
    public int shit { get { return getValue<int>(); } set { setState(value); } }
    public bool sleeping { get { return getValue<bool>(); } set { setValue(value); } }
    public bool isNewPlayer { get { return getValue<bool>(); } set { setValue(value); } }
    public int lastExitGameTime { get { return getValue<int>(); } set { setValue(value); } }
    public int lastClearnHandTime { get { return getValue<int>(); } set { setValue(value); } }
    public Vector3 Position { get { return getValue<Vector3>(); } set { setValue(value); } }
    public List<ITEM> inventory { get { return getValue<List<ITEM>>(); } set { setValue(value); } }
    public List<SCENEDATA> sceneDataList { get { return getValue<List<SCENEDATA>>(); } set { setValue(value); } }
    public List<int> buyClothesItemList { get { return getValue<List<int>>(); } set { setValue(value); } }
    public List<int> buyDecorateItemList { get { return getValue<List<int>>(); } set { setValue(value); } }
    public List<CLOTHES> CurShowClothesItemList { get { return getValue<List<CLOTHES>>(); } set { setValue(value); } }
    public List<CUR_SHOW_DEC> CurShowDecorateItemList { get { return getValue<List<CUR_SHOW_DEC>>(); } set { setValue(value); } }

    public int Get_oil()
    {
        return oil;
    }

    /// <summary>
    /// 全部属性写进 PlayerPrefs（键：实体类名_属性名，值：JSON）
    /// </summary>
    public void save_all()
    {
        foreach (var item in values)
        {
            // Serializing with the runtime type keeps the fields of list elements. The key
            // className_name is the form EntityManager.createEntity looks up.
            PlayerPrefs.SetString(className + "_" + item.Key, JsonSerializer.Serialize(item.Value, item.Value.GetType(), json));
        }
    }

    /// <summary>
    /// 读回一个存档里的属性（JSON 字符串）
    /// </summary>
    void load(object obj, [CallerMemberName] string name = null)
    {
        // CallerMemberName gives the Set_ method's name, e.g. Set_coin, and Substring(4) strips it
        // to coin. Deserializing to the current value's type keeps the entry's type unchanged. The
        // assignment goes straight to the dictionary, so no change event fires.
        name = name.Substring(4);
        values[name] = JsonSerializer.Deserialize((string)obj, values[name].GetType(), json);
    }

    /// <summary>
    /// The part of each Set_ name after the prefix must be a key in values, or load throws
    /// KeyNotFoundException.
    /// </summary>
    public void Set_coin(object obj) { load(obj); }
    public void Set_gem(object obj) { load(obj); }
    public void Set_oil(object obj) { load(obj); }
    public void Set_exp(object obj) { load(obj); }
    public void Set_level(object obj) { load(obj); }
    public void Set_happy(object obj) { load(obj); }
    public void Set_healthy(object obj) { load(obj); }
    public void Set_eat(object obj) { load(obj); }
    public void Set_sleep(object obj) { load(obj); }
    public void Set_shit(object obj) { load(obj); }
    public void Set_sleeping(object obj) { load(obj); }
    public void Set_isNewPlayer(object obj) { load(obj); }
    public void Set_lastExitGameTime(object obj) { load(obj); }
    public void Set_lastClearnHandTime(object obj) { load(obj); }
    public void Set_Position(object obj) { load(obj); }
    public void Set_inventory(object obj) { load(obj); }
    public void Set_sceneDataList(object obj) { load(obj); }
    public void Set_buyClothesItemList(object obj) { load(obj); }
    public void Set_buyDecorateItemList(object obj) { load(obj); }
    public void Set_CurShowClothesItemList(object obj) { load(obj); }
    public void Set_CurShowDecorateItemList(object obj) { load(obj); }
}
