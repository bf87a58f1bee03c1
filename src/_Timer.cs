/*
 * Counts frame time for one Entity timer and calls the entity's onTimer when the timer is due.
 */
using UnityEngine;

public class _Timer 
{
    public int timerID;
    public int userArg;
    public float initialOffset;
    public float repeatOffset;
    float cur_initialOffset;
    float cur_repeatOffset;
    bool call_init;
    Entity entity;

    public _Timer(int id, Entity _entity, float initialOffset, float repeatOffset = 0, int userArg = 0)
    {
        this.timerID = id;
        this.entity = _entity;
        this.initialOffset = initialOffset;
        this.repeatOffset = repeatOffset;
        this.userArg = userArg;
    }

    /// <summary>
    /// Fires once after initialOffset. With repeatOffset 0, the next call returns timerID so
    /// Entity.Update removes the timer; otherwise it fires every repeatOffset seconds. A return of
    /// 0 keeps the timer, and timer IDs start at 1.
    /// </summary>
    public int upData()
    {

        if (!call_init)
        {
            cur_initialOffset += Time.deltaTime;
            if (cur_initialOffset >= initialOffset)
            {
                entity.onTimer(timerID, userArg);
                call_init = true;
            }
        }
        else
        {
            if (repeatOffset == 0)
            {
                return timerID;
            }
            cur_repeatOffset += Time.deltaTime;
            if (cur_repeatOffset >= repeatOffset)
            {
                entity.onTimer(timerID, userArg);
                // Resetting to 0 drops any overshoot, so repeats can drift later by up to a frame
                // each.
                cur_repeatOffset = 0;
            }
        }

        return 0;
    }
}
