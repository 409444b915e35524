// Stand-in for DOTween's entry points: the DOTween class (Sequence, CompleteAll) and the DO...
// shortcuts the game calls on Transform, RectTransform and UI graphics, plus DOComplete and DOKill.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Finishes every running tween at once (their callbacks fire).</summary>
        public static void CompleteAll()
        {
            TweenRunner.CompleteWhere(t => true);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float value, float duration)
        {
            return Tweener.To(target, get, set, value, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        }

        static Tweener Vec3(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 value, float duration)
        {
            return Tweener.To(target, get, set, value, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        }

        static Tweener Vec2(UnityEngine.Object target, Func<Vector2> get, Action<Vector2> set, Vector2 value, float duration)
        {
            return Tweener.To(target, get, set, value, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Vec3(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return Vec3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Vec3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, mode);
        }

        /// <summary>Fast turns each axis the short way; FastBeyond360 turns the whole difference.</summary>
        static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            Func<float, float> turn = d => mode == RotateMode.Fast ? ((d + 180) % 360 + 360) % 360 - 180 : d;
            return Tweener.To(t, get, set, endValue, duration,
                (a, b, p) => a + new Vector3(turn(b.x - a.x), turn(b.y - a.y), turn(b.z - a.z)) * p, (a, b) => a + b);
        }

        /// <summary>Shakes the scale around its start, fading out when asked, and ends on the start.</summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            // The randomness argument is never used in this stub: the scale swings along a fixed
            // sine on all three axes at once, whereas DOTween shakes in random directions steered
            // by randomness.
            return Shake(t, () => t.localScale, v => t.localScale = v, duration, strength, vibrato, fadeOut, new Vector3(1, 1, 1));
        }

        /// <summary>Shakes the local position around its start and ends on the start (no snapping).</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // Both randomness and snapping are ignored here: the position swings along a fixed
            // sine, fully on x and at 0.7 of the strength on y, while DOTween shakes in random
            // directions set by randomness and snaps the values to whole numbers when snapping is
            // true.
            return Shake(t, () => t.localPosition, v => t.localPosition = v, duration, strength, vibrato, fadeOut, new Vector3(1, 0.7f, 0));
        }

        static Tweener Shake(Transform t, Func<Vector3> get, Action<Vector3> set, float duration, float strength, int vibrato,
            bool fadeOut, Vector3 axes)
        {
            // Relative with no change: the end is the start; in between it swings vibrato times a second.
            return Tweener.To(t, get, set, Vector3.zero, duration,
                (a, b, p) => a + axes * (strength * (fadeOut ? 1 - p : 1) * Mathf.Sin(p * duration * vibrato * 2 * Mathf.PI)),
                (a, b) => a + b).SetRelative();
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return Vec2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return Float(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration);
        }

        /// <summary>Tweens the graphic's alpha (Image, Text).</summary>
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Float(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), endValue, duration);
        }

        public static Tweener DOFillAmount(this Image i, float endValue, float duration)
        {
            return Float(i, () => i.fillAmount, f => i.fillAmount = f, endValue, duration);
        }

        /// <summary>Finishes the target's running tweens at once (their callbacks fire).</summary>
        public static void DOComplete(this Component target)
        {
            TweenRunner.CompleteWhere(t => (object)t.target == target);
        }

        /// <summary>Drops the target's running tweens where they are (no callbacks).</summary>
        public static void DOKill(this Component target)
        {
            TweenRunner.KillWhere(t => (object)t.target == target);
        }
    }
}
