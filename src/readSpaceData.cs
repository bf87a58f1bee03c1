/*
 * Groups Data/space rows by scene name when the class is first used, in table order.
 */
using System.Collections.Generic;

/// <summary>
/// 场景数据表 Data/space
/// </summary>
public class readSpaceData
{
    /// <summary>
    /// 场景名 → 每行一个属性 {"type": 类型, 属性名: 值}，Space 按它调用 Set_属性名
    /// </summary>
    public static Dictionary<string, List<Dictionary<string, string>>> spaceDataInfo = new Dictionary<string, List<Dictionary<string, string>>>();

    static readSpaceData()
    {
        List<string[]> rows = readTable.lines("Data/space");
        for (int i = 1; i < rows.Count; i++)
        {
            string[] r = rows[i];
            if (!spaceDataInfo.ContainsKey(r[0]))
            {
                spaceDataInfo[r[0]] = new List<Dictionary<string, string>>();
            }
            // Column 0 is the scene, 1 the property name, 2 the type and 3 the value, so each row
            // becomes {"type": col2, col1: col3}.
            spaceDataInfo[r[0]].Add(new Dictionary<string, string> { { "type", r[2] }, { r[1], r[3] } });
        }
    }
}
