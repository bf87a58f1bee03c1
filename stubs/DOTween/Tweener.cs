// Stand-in for DOTween's Tweener (DG.Tweening): one tween, advanced on the engine's frames by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        static readonly List<Tweener> live = new List<Tweener>();

        static Tweener()
        {
            Engine.OnFrame += () =>
            {
                foreach (Tweener t in live.ToArray())
                {
                    try
                    {
                        if (live.Contains(t))
                        {
                            t.Update(Time.deltaTime);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            };
            Engine.OnReset += live.Clear;
        }

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> setup;
        Action<float> apply;
        float elapsed;
        internal float delay;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete, onKill;

        // setup runs when the tween starts: it reads the start value and returns what applies an eased position (0..1)
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            live.Add(this);
            if (duration <= 0)
            {
                apply = setup();
                apply(1);
            }
        }

        internal static void KillTarget(UnityEngine.Object target, bool complete)
        {
            foreach (Tweener t in live.ToArray())
            {
                if (ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                }
            }
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tweener OnKill(TweenCallback action)
        {
            onKill = action;
            return this;
        }

        public void Kill(bool complete = false)
        {
            if (complete && live.Contains(this) && duration > 0)
            {
                if (apply == null)
                {
                    apply = setup();
                }
                apply(Eased(EndPosition()));
            }
            Die(complete);
        }

        void Update(float dt)
        {
            if (target == null)
            {
                live.Remove(this);
                return;
            }
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0)
            {
                return;
            }
            if (apply == null)
            {
                apply = setup();
            }
            bool done = duration <= 0 || loops >= 0 && t >= duration * loops;
            if (duration > 0)
            {
                int n = (int)(t / duration);
                float p = t / duration - n;
                apply(Eased(done ? EndPosition() : loopType == LoopType.Yoyo && n % 2 == 1 ? 1 - p : p));
            }
            if (done)
            {
                Die(true);
            }
        }

        float EndPosition()
        {
            return loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1;
        }

        void Die(bool completed)
        {
            if (!live.Remove(this))
            {
                return;
            }
            if (completed && onComplete != null)
            {
                onComplete();
            }
            if (onKill != null)
            {
                onKill();
            }
        }

        /// <summary>
        /// Only Linear, InBack, OutBack and InOutSine get their own curve in this stub, and every
        /// other Ease falls back to OutQuad's p(2 − p). DOTween gives each Ease its own curve.
        /// </summary>
        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InBack:
                    return p * p * (2.70158f * p - 1.70158f);
                case Ease.OutBack:
                    p -= 1;
                    return p * p * (2.70158f * p + 1.70158f) + 1;
                case Ease.InOutSine:
                    return (1 - MathF.Cos(MathF.PI * p)) / 2;
                default:
                    return p * (2 - p);
            }
        }
    }
}
