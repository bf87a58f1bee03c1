/*
 * Loads a named space's rows from readSpaceData and applies each row as a typed property by
 * sending Set_ messages to this object. initSpace fills SpaceDataList and must run before
 * initData. Start also registers this space with the entity manager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景类管理场景内的数据信息
/// 主要功能是读取cvs里的数据之后，将数据初始化
/// </summary>
public class Space : spaceData {

    List<Dictionary<string, string>> SpaceDataList = new List<Dictionary<string, string>>();
    public string SpaceName;

    void Start () 
    {
        base.Start();
        GameManager.entityManager.Space = this;
    }

    public void initSpace(string _spacename,int _id)
    {

        SpaceName = _spacename;
        SpaceDataList = readSpaceData.spaceDataInfo[SpaceName];
        spaceID = _id;
        initData();
    }

    void initData()
    {
        foreach (var item in SpaceDataList)
        {
            string key =string.Empty;
            string value =string.Empty;
            // If a row has more than one non-type column, the last one iterated is used.
            foreach (var pair  in item)
            {
                if (pair.Key != "type")
                {
                    key =pair.Key;
                    value =pair.Value;
                }
            }
            // Rows with an unrecognised type are skipped without any message.
            switch (item["type"])
            {
                case "string":
                    SendMessage("Set_" + key, value);
                    break;
                case "int":
                    SendMessage("Set_" + key, Util.GetIntValue(value));
                    break;
                case "Vector3":
                    SendMessage("Set_" + key, Util.GetVector3Value(value));
                    break;
                case "float":
                    SendMessage("Set_" + key, Util.GetFloatValue(value));
                    break;

            }
        }
    }
}
