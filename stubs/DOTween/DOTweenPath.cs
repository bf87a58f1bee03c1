// Stand-in for DOTween Pro's DOTweenPath (DG.Tweening): on Start it moves its object along its waypoints, then invokes onComplete.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float delay;
        public float duration = 1;
        public int loops = 1;
        public List<Vector3> wps = new List<Vector3>();
        public UnityEvent onComplete = new UnityEvent();

        void Start()
        {
            Tweener tween = new Tweener(transform, duration, () =>
            {
                List<Vector3> points = new List<Vector3>(wps);
                points.Insert(0, transform.position);
                float length = 0;
                for (int i = 1; i < points.Count; i++)
                {
                    length += (points[i] - points[i - 1]).magnitude;
                }
                return k =>
                {
                    float s = k * length;
                    for (int i = 1; i < points.Count; i++)
                    {
                        Vector3 d = points[i] - points[i - 1];
                        if (s <= d.magnitude || i == points.Count - 1)
                        {
                            transform.position = points[i - 1] + d * (d.magnitude > 0 ? s / d.magnitude : 1);
                            return;
                        }
                        s -= d.magnitude;
                    }
                };
            });
            tween.delay = delay;
            tween.SetLoops(loops, LoopType.Restart).OnComplete(onComplete.Invoke);
        }
    }
}
