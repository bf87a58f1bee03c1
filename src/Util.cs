/*
 * Shared helpers for loading prefabs, null-tolerant activation, button tweens, parsing, time text
 * and applying event effects to the cat. DoEvent reads the tab-separated Data/eventname table
 * once, lazily, and keeps it in a static for later calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 常用工具
/// </summary>
public static class Util
{
    //各事件对猫属性的影响，表头为属性名
    static List<string[]> eventTable;

    /// <summary>
    /// 生成预制体（名字去掉 Clone），有父物体时放在父物体下
    /// </summary>
    public static GameObject Load(string path, Transform parent = null)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject go = UnityEngine.Object.Instantiate(prefab, parent);
        // Naming the copy after the prefab drops the "(Clone)" suffix, which lets Clothes compare
        // a body's name with a modelID.
        go.name = prefab.name;
        return go;
    }

    public static Sprite loadUISprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public static void SetActive(Transform tr, bool b)
    {
        if (tr != null)
        {
            tr.gameObject.SetActive(b);
        }
    }

    public static void SetActive(GameObject go, bool b)
    {
        if (go != null)
        {
            go.SetActive(b);
        }
    }

    /// <summary>
    /// 按钮弹一下：放大 value 再缩回，然后回调
    /// </summary>
    public static void DoBtnAnim(Transform tr, float value = 0.15f, Action cb = null)
    {
        // The start scale is captured first so that the second tween returns exactly to it.
        Vector3 scale = tr.localScale;
        tr.DOScale(scale * (1 + value), 0.1f).OnComplete(() =>
        {
            tr.DOScale(scale, 0.1f).OnComplete(() =>
            {
                if (cb != null)
                {
                    cb();
                }
            });
        });
    }

    /// <summary>
    /// 按钮一直缩放提示
    /// </summary>
    public static void DoBtnLoopAnim(Transform tr, float value)
    {
        tr.DOScale(tr.localScale * (1 + value), 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// 数据对象的复制
    /// </summary>
    public static object CopyOjbect(object obj)
    {
        // MemberwiseClone makes a shallow copy, so reference fields such as lists are shared with
        // the original.
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, null);
    }

    public static string GetStringTimeBy_sjc(int seconds)
    {
        // Example: 3725 gives "01:02:05". Hours do not wrap, so 90000 gives "25:00:00".
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static void ForceSetTrigger(Animator animator, string name)
    {
        animator.SetTrigger(name);
    }

    /// <summary>
    /// 触点是否在 UI 上
    /// </summary>
    public static bool CheckGuiRaycastObjects()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    public static int GetIntValue(string s)
    {
        int v;
        // Input that cannot be parsed yields 0.
        int.TryParse(s, out v);
        return v;
    }

    public static float GetFloatValue(string s)
    {
        float v;
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        return v;
    }

    /// <summary>
    /// "x,y,z" 或 "(x,y,z)"
    /// </summary>
    public static Vector3 GetVector3Value(string s)
    {
        string[] v = s.Trim('(', ')').Split(',');
        // Fewer than three parts throws IndexOutOfRangeException.
        return new Vector3(GetFloatValue(v[0]), GetFloatValue(v[1]), GetFloatValue(v[2]));
    }

    /// <summary>
    /// 把事件的效果（Data/eventname 表）作用到猫的属性上 n 次，属性限制在 0..100（经验只限制不小于 0）
    /// </summary>
    public static void DoEvent(Avatar avatar, eventname e, float n = 1)
    {
        if (eventTable == null)
        {
            eventTable = new List<string[]>();
            foreach (string line in Resources.Load<TextAsset>("Data/eventname").text.Split('\n'))
            {
                if (line.Trim() != string.Empty)
                {
                    // Blank lines are skipped and a trailing \r is trimmed, so CRLF files split
                    // the same way.
                    eventTable.Add(line.TrimEnd('\r').Split('\t'));
                }
            }
        }
        string[] head = eventTable[0];
        // After the first column, the header row's columns name avatar properties. An event with
        // no row leaves row null, and the loop then throws.
        string[] row = eventTable.Find(r => r[0] == e.ToString());
        for (int i = 1; i < head.Length; i++)
        {
            // Example: a cell of -2.5 with n 2 adds -5. Math.Round rounds halves to even, so 0.5
            // becomes 0 and is skipped.
            int add = (int)Math.Round(GetFloatValue(row[i]) * n);
            if (add == 0)
            {
                continue;
            }
            PropertyInfo p = avatar.GetType().GetProperty(head[i]);
            // The property must be an int. For example, exp 10 with add -15 stores 0, and eat 90
            // with add 20 stores 100.
            int value = Math.Max(0, (int)p.GetValue(avatar, null) + add);
            p.SetValue(avatar, head[i] == "exp" ? value : Math.Min(value, 100), null);
        }
    }
}
