using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实体的基类，负责实体上挂脚本的基础管理功能
/// 实体具备如下功能：
/// 创建和销毁，
/// 注册实体，
/// 设定实体持久化，
/// 属性初始化，
/// 通过指定的某个脚本修改实体属性（EX：Avatar实体的set_coin函数调用Avatar脚本的set_coin函数）。
/// </summary>
public class Entity : MonoBehaviour
{
    /// <summary>
    /// 创建实体的时候被绑定的OBJ
    /// </summary>
    public GameObject OBJ;
    /// <summary>
    /// initData replaces this dictionary with its parameter, so it may be null.
    /// </summary>
    Dictionary<string, object> _propertity = new Dictionary<string, object>();

    /// <summary>
    /// dataBase的ID
    /// </summary>
    public int databaseID;
    /// <summary>
    /// 类型名
    /// </summary>
    public string className;
    /// <summary>
    /// 目前所在的SCENE的Index
    /// </summary>
    public int spaceID;
    /// <summary>
    /// 暂时无用
    /// </summary>
    string entitytype;
    /// <summary>
    /// 是否持久化
    /// </summary>
    bool persistence;
    /// <summary>
    /// 数据库计时器
    /// </summary>
    float time;
    /// <summary>
    /// 多少时间执行一次数据库写入
    /// </summary>
    public int saveTime;
    /// <summary>
    /// 是否存在世界中
    /// </summary>
    public bool inWord;
    int curTimeID;

    Dictionary<int, _Timer> timer = new Dictionary<int, _Timer>();
    List<int> deleTimerID = new List<int>();

    public virtual void Start()
    {
    }

    /// <summary>
    /// 给实体创建OBJ，主要功能是OBJ的创建和显示功能
    /// </summary>
    public virtual void RenderOBJ()
    {
        inWord = true;
    }
    /// <summary>
    /// 反渲染OBJ，目前有avatar调用，作用是删除实体的OBJ
    /// </summary>
    public virtual void DestroyRenderOBJ()
    {
        // The save runs before inWord is cleared, so overrides of onWriteToDB still see the entity
        // as in the world.
        writeToDB();
        inWord= false;
        saveTime = 0;
    }
    /// <summary>
    /// 添加计时器
    /// </summary>
    /// <param name="initialOffset">所经时间执行一次</param>
    /// <param name="repeatOffset">每段时间执行（default = 0，只执行一次） 若为0则只执行一次</param>
    /// <param name="userArg">自定义参数</param>
    public int addTimer(float initialOffset, float repeatOffset = 0, int userArg = 0)
    {
        // Timer ids start at 1 and only grow. _Timer.upData uses 0 to mean "keep this timer".
        curTimeID++;
        timer.Add(curTimeID, new _Timer(curTimeID, this, initialOffset, repeatOffset, userArg));
        return curTimeID;
    }

    /// <summary>
    /// 计时器执行函数
    /// </summary>
    /// <param name="timerHandle"></param>
    /// <param name="userData"></param>
    public virtual void onTimer(int timerHandle, int userData)
    {
       
    }
    /// <summary>
    /// 删除实体上挂的计时器
    /// </summary>
    /// <param name="id"></param>
    public void delTimer(int id)
    {
        try
        {
            timer.Remove(id);
        }
        catch (Exception)
        {

            print(id + "-该计时器不存在！");
        }
    }
    /// <summary>
    /// 世界加载实体的话，实体的写数据库计时器执行函数
    /// </summary>
    public void Update()
    {
        // saveTime is in seconds and 0 turns the periodic save off. writeToDB also resets time, so
        // any manual save restarts the interval.
        if (saveTime != 0) time += Time.deltaTime;
        if (saveTime != 0 && time >= saveTime)
        {
            writeToDB();
            time = 0;
        }

        if (timer.Count > 0)
        {
            deleTimerID.Clear();
            // onTimer runs inside this enumeration, so it must not add or remove timers.
            foreach (var item in timer)
            {
                int id = item.Value.upData();
                if (id != 0)
                {
                    deleTimerID.Add(id);
                }
            }

            // Finished timers are removed after the loop because a Dictionary cannot be changed
            // while it is being enumerated.
            for (int i = 0; i < deleTimerID.Count; i++)
            {
                timer.Remove(deleTimerID[i]);
            }
        }

    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="EntityType"></param>
    /// <param name="_params"></param>
    /// <param name="persistence"></param>
    public void initData(string EntityType, Dictionary<string, object> _params = null, bool persistence =true)
    {
        className = EntityType;
        this.persistence = persistence;
        // EntityType must be a type name that Type.GetType can resolve. That type's component must
        // be on this GameObject.
        var se = transform.GetComponent(Type.GetType(EntityType));
        _propertity = _params;
        if (_params == null) return;
        foreach (var item in _params)
        {

            // SendMessage reaches every script on this GameObject with a matching Set_ method, not
            // only se.
            se.SendMessage("Set_" + item.Key, item.Value);

        }
    }


    /// <summary>
    /// 写入数据库
    /// </summary>
    public void writeToDB(System.Action ac =null)
    {
        if (!persistence)
        {
            // A non-persistent entity skips the save, but the callback still runs.
            ac?.Invoke();
            return;
        }
        time = 0;
        onWriteToDB();
        var se = transform.GetComponent(Type.GetType(className));
        
        se.SendMessage("save_all");
        ac?.Invoke();
    }

    public void Set_id(object obj)
    {
        // The id must arrive as a string; any other boxed type fails the cast.
        databaseID = int.Parse((string)obj);
    }

    public virtual void onWriteToDB()
    {

    }


}
