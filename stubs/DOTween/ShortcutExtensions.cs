// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO* tweens on transforms, UI and materials, and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float to)
        {
            return new Tweener(target, duration, () =>
            {
                float a = get();
                return k => set(a + (to - a) * k);
            });
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = get();
                return k => set(a + (to - a) * k);
            });
        }

        static float Turn(float degrees)
        {
            degrees %= 360;
            return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees;
        }

        static Tweener Rotate(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to, RotateMode mode)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 a = get();
                Vector3 by = mode == RotateMode.WorldAxisAdd ? to : new Vector3(Turn(to.x - a.x), Turn(to.y - a.y), Turn(to.z - a.z));
                return k => set(a + by * k);
            });
        }

        public static Tweener DOMove(this Transform t, Vector3 to, float duration)
        {
            return To(t, duration, () => t.position, v => t.position = v, to);
        }

        public static Tweener DOMoveX(this Transform t, float to, float duration)
        {
            return To(t, duration, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), to);
        }

        public static Tweener DOMoveY(this Transform t, float to, float duration)
        {
            return To(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), to);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration)
        {
            return To(t, duration, () => t.localPosition, v => t.localPosition = v, to);
        }

        public static Tweener DOLocalMoveX(this Transform t, float to, float duration)
        {
            return To(t, duration, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), to);
        }

        public static Tweener DOLocalMoveY(this Transform t, float to, float duration)
        {
            return To(t, duration, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), to);
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            return To(t, duration, () => t.localScale, v => t.localScale = v, to);
        }

        public static Tweener DOScale(this Transform t, float to, float duration)
        {
            return t.DOScale(new Vector3(to, to, to), duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, to, mode);
        }

        /// <summary>
        /// This stub takes no RotateMode and always turns the shortest way, whereas DOTween's
        /// DOLocalRotate accepts a mode argument.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration)
        {
            return Rotate(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, to, RotateMode.Fast);
        }

        // the scale swings vibrato times around its start, fading out, and ends where it began
        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato)
        {
            // In this stub every axis shakes by the same amount along a fixed sine with no
            // randomness. DOTween's DOShakeScale also takes a randomness argument and varies each
            // shake.
            return new Tweener(t, duration, () =>
            {
                Vector3 a = t.localScale;
                return k => t.localScale = a + Vector3.one * (strength * (1 - k) * MathF.Sin(k * vibrato * MathF.PI));
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 to, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                Vector2 a = t.sizeDelta;
                return k => t.sizeDelta = a + (to - a) * k;
            });
        }

        public static Tweener DOFade(this Graphic g, float to, float duration)
        {
            return To(g, duration, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), to);
        }

        public static Tweener DOFade(this CanvasGroup g, float to, float duration)
        {
            return To(g, duration, () => g.alpha, a => g.alpha = a, to);
        }

        public static Tweener DOFillAmount(this Image image, float to, float duration)
        {
            return To(image, duration, () => image.fillAmount, f => image.fillAmount = f, to);
        }

        public static Tweener DOFloat(this Material m, float to, string property, float duration)
        {
            return To(m, duration, () => m.GetFloat(property), f => m.SetFloat(property, f), to);
        }

        /// <summary>
        /// This stub returns nothing, unlike DOTween's DOKill, which returns how many tweens it
        /// killed.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            Tweener.KillTarget(target, complete);
        }
    }
}
