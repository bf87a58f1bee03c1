// Stand-in for Unity's UnityEngine.Coroutine (engine not available here): a routine with its nested routines and what it waits for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        object wait;
        int frame;
        float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
            Run();
        }

        // Runs to the next yield; a yielded IEnumerator runs nested and the outer one goes on when it ends.
        internal void Run()
        {
            while (routines.Count > 0)
            {
                IEnumerator top = routines.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        routines.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (top.Current is IEnumerator nested)
                {
                    routines.Push(nested);
                    continue;
                }
                wait = top.Current;
                frame = Time.frames;
                until = wait is WaitForSeconds w ? Time.now + w.seconds : 0;
                return;
            }
            done = true;
        }

        // Whether it may go on in this part of the frame: Engine.Fixed, Engine.Update or Engine.EndOfFrame.
        internal bool Due(int phase)
        {
            if (owner.destroyed) done = true;
            if (done) return false;
            if (wait is WaitForFixedUpdate) return phase == Engine.Fixed;
            if (wait is WaitForEndOfFrame) return phase == Engine.EndOfFrame;
            if (phase != Engine.Update) return false;
            if (wait is WaitForSeconds) return Time.now >= until - 1e-4f;
            if (wait is Coroutine c) return c.done;
            return Time.frames > frame;
        }
    }
}
