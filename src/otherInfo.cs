using System;
using System.Collections.Generic;

/// <summary>
/// 多语言文字表 Data/otherInfo：id 和每种语言一列（列名是 SystemLanguage 的名字）
/// </summary>
public class otherInfo
{
    static List<string[]> rows = readTable.lines("Data/otherInfo");

    /// <summary>
    /// id 对应的文字，按 GameManager.CurLanguage 的语言，表里没有这种语言时用中文
    /// </summary>
    public static string getInfo(int id)
    {
        int col = Math.Max(1, Array.IndexOf(rows[0], GameManager.CurLanguage));
        return rows.Find(r => r[0] == id + string.Empty)[col];
    }
}
