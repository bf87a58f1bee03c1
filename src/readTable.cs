/*
 * Loads a TextAsset from Resources and splits it into rows of tab-separated cells.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 读 Resources 下制表符分隔的文本表（第一行是表头）
/// </summary>
public class readTable
{
    /// <summary>
    /// 每行按制表符拆开，含表头行，跳过空行
    /// </summary>
    public static List<string[]> lines(string path)
    {
        List<string[]> rows = new List<string[]>();
        foreach (string line in Resources.Load<TextAsset>(path).text.Split('\n'))
        {
            // Removes the '\r' left by CRLF files, so the last cell doesn't carry it.
            string l = line.TrimEnd('\r');
            if (l != string.Empty)
            {
                // Empty cells stay as empty strings, which dataList.read relies on to keep default
                // values.
                rows.Add(l.Split('\t'));
            }
        }
        return rows;
    }
}
