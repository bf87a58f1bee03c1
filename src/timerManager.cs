/*
 * Runs callbacks after delays counted with Time.deltaTime, so timers slow or stop with
 * Time.timeScale. Each add call gives a timer a new id and puts it in timers. Update counts every
 * timer down, drops owner timers whose owner has been destroyed, and fires due callbacks, keeping
 * repeating timers with their next time. The returned id is what cancelTimer, PuseTimer and
 * RestartTimer look up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时器：按游戏时间计时，repeat 为 0 只触发一次；有主人的定时器随主人销毁而结束
/// </summary>
public class timerManager : MonoBehaviour
{
    /// <summary>
    /// Only one of cb and cb2 is set: the overloads without an owner set cb with userData, and the
    /// owner overloads set cb2.
    /// </summary>
    class Timer
    {
        public int id;
        public bool hasOwner;
        public Transform owner;
        public float time;
        public float repeat;
        public bool pause;
        public Action<int, object> cb;
        public Action<int, object[]> cb2;
        public object userData;
    }

    static timerManager instance;
    int lastID;
    List<Timer> timers = new List<Timer>();

    public static timerManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("timerManager").AddComponent<timerManager>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    int add(Timer t, float delay)
    {
        // Ids start at 1 and only grow, so 0 is never a timer id.
        t.id = ++lastID;
        t.time = delay;
        timers.Add(t);
        return t.id;
    }

    public int addTimer(float delay, Action<int, object> cb)
    {
        return add(new Timer { cb = cb }, delay);
    }

    public int addTimer(float delay, float repeat, Action<int, object> cb, object userData = null)
    {
        return add(new Timer { repeat = repeat, cb = cb, userData = userData }, delay);
    }

    public int addTimer(Transform owner, float delay, Action<int, object[]> cb)
    {
        return addTimer(owner, delay, 0, cb);
    }

    public int addTimer(Transform owner, float delay, float repeat, Action<int, object[]> cb)
    {
        return add(new Timer { hasOwner = true, owner = owner, repeat = repeat, cb2 = cb }, delay);
    }

    public void cancelTimer(int id)
    {
        // Ids that are unknown or already fired remove nothing.
        timers.RemoveAll(t => t.id == id);
    }

    public void cancelTimer(Transform owner, int id)
    {
        cancelTimer(id);
    }

    void setPause(int id, bool pause)
    {
        Timer t = timers.Find(x => x.id == id);
        // A missing id is ignored.
        if (t != null)
        {
            t.pause = pause;
        }
    }

    public void PuseTimer(Transform owner, int id)
    {
        setPause(id, true);
    }

    public void RestartTimer(Transform owner, int id)
    {
        setPause(id, false);
    }

    void Update()
    {
        // Iterates a copy because callbacks may add or cancel timers during the loop.
        foreach (Timer t in timers.ToArray())
        {
            // Skips timers cancelled by an earlier callback in the same frame; paused timers keep
            // their remaining time.
            if (!timers.Contains(t) || t.pause)
            {
                continue;
            }
            // A destroyed Unity object compares equal to null, so this catches owners destroyed
            // after the timer was added.
            if (t.hasOwner && t.owner == null)
            {
                timers.Remove(t);
                continue;
            }
            t.time -= Time.deltaTime;
            if (t.time > 0)
            {
                continue;
            }
            if (t.repeat > 0)
            {
                // Adding the period to the leftover keeps the rhythm: with repeat 30, a timer at
                // -0.02 moves to 29.98. At most one firing happens per timer per frame.
                t.time += t.repeat;
            }
            else
            {
                // One-shot timers are removed before their callback, so the callback can't see
                // itself still pending.
                timers.Remove(t);
            }
            if (t.cb != null)
            {
                t.cb(t.id, t.userData);
            }
            else
            {
                // Owner callbacks always receive an empty array.
                t.cb2(t.id, new object[0]);
            }
        }
    }
}
