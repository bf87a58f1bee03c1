/*
 * Reads a tab-separated table into objects of T by matching header names to T's public fields, and
 * filters rows by the text of one field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 数据表的行列表：表头的字段名对应T的字段，可按字段的值筛选
/// </summary>
public class dataList<T> : List<T> where T : new()
{
    /// <summary>
    /// 字段的字符串形式（枚举为名字）等于value的所有行
    /// </summary>
    public List<T> this[string field, string value]
    {
        get
        {
            FieldInfo f = typeof(T).GetField(field);
            // Concatenating with an empty string turns the field into text: enums give their name,
            // numbers their decimal form, and null gives an empty string.
            return FindAll(x => f.GetValue(x) + string.Empty == value);
        }
    }

    /// <summary>
    /// 读表加入所有行，空格子保留字段的默认值
    /// </summary>
    public void read(string path)
    {
        List<string[]> rows = readTable.lines(path);
        // Row 0 is the header, so the data starts at 1, and column j fills the field named
        // rows[0][j].
        for (int i = 1; i < rows.Count; i++)
        {
            T item = new T();
            for (int j = 0; j < rows[i].Length; j++)
            {
                FieldInfo f = typeof(T).GetField(rows[0][j]);
                string v = rows[i][j];
                // Blank cells are skipped, so initialisers such as itemData.itemCount = 1 survive.
                if (v != string.Empty)
                {
                    // Enums are parsed from their name, and other fields are converted from text
                    // to the field's type.
                    f.SetValue(item, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, v) : Convert.ChangeType(v, f.FieldType));
                }
            }
            Add(item);
        }
    }
}
