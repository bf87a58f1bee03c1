/*
 * Keeps game time in Unix seconds. Awake starts from the later of the clock and the saved value,
 * Update adds and saves whole elapsed seconds, and upDataTime catches up with the clock.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏时间（Unix 秒）：启动时取时钟（不早于上次存下的时间），之后按帧时间前进
/// </summary>
public class WTime : MonoBehaviour
{
    public static WTime instance;
    public int curTime;
    float passed;

    public static WTime GetInstance()
    {
        if (instance == null)
        {
            // Awake sets instance during AddComponent, so the return below sees it.
            new GameObject("WTime").AddComponent<WTime>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        curTime = Math.Max(clockTime(), PlayerPrefs.GetInt("WTime"));
    }

    static int clockTime()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    void Update()
    {
        passed += Time.unscaledDeltaTime;
        int s = (int)passed;
        curTime += s;
        // Fractions carry over: frames of 0.4 s add nothing, nothing, then 1 at 1.2 s, keeping
        // 0.2.
        passed -= s;
        if (s > 0)
        {
            PlayerPrefs.SetInt("WTime", curTime);
        }
    }

    /// <summary>
    /// 与时钟同步（时间不后退），然后回调
    /// </summary>
    public void upDataTime(Action cb)
    {
        curTime = Math.Max(curTime, clockTime());
        if (cb != null)
        {
            cb();
        }
    }
}
