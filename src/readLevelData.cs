/*
 * Loads Data/level once, in the static constructor, into a map from level to the row's remaining
 * columns.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 等级奖励表 Data/level
/// </summary>
public class readLevelData
{
    static Dictionary<int, ArrayList> levels = new Dictionary<int, ArrayList>();

    static readLevelData()
    {
        List<string[]> rows = readTable.lines("Data/level");
        for (int i = 1; i < rows.Count; i++)
        {
            ArrayList info = new ArrayList(rows[i]);
            // Drops the level column, so index 0 of the stored list is the row's second column.
            info.RemoveAt(0);
            // If a level appears twice, the later row wins.
            levels[int.Parse(rows[i][0])] = info;
        }
    }

    /// <summary>
    /// 该等级的奖励：[0][1] "道具id|数量"，[2] "装饰id|图标"，[3] 装备id，没有的是 "null"
    /// </summary>
    public static ArrayList getInfo(int level)
    {
        ArrayList info;
        // Levels missing from the table get four "null" entries, the same marker the table uses
        // for no reward.
        return levels.TryGetValue(level, out info) ? info : new ArrayList { "null", "null", "null", "null" };
    }
}
