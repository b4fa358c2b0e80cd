// Stand-in for DOTween's settings, control and shortcut extensions: only what this project calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        /// <summary>Stops the tween where it is: it renders no more and its callbacks do not fire.</summary>
        public static void Kill(this Tween t) => t.killed = true;

        /// <summary>-1 loops forever; Yoyo goes back on every other loop.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value becomes start + the given value, with the start read when the tween starts.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }
    }

    /// <summary>
    /// Every shortcut here interpolates linearly, while DOTween by default eases new tweens with
    /// OutQuad.
    /// </summary>
    public static class ShortcutExtensions
    {
        private static Tweener Vector(Transform t, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration) =>
            new ValueTweener<Vector3>(get, set, end, duration, DOTween.Lerp, (a, b) => a + b, t);

        private static Tweener Float(UnityEngine.Object target, DOGetter<float> get, DOSetter<float> set, float end, float duration) =>
            new ValueTweener<float>(get, set, end, duration, DOTween.Lerp, (a, b) => a + b, target);

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);

        /// <summary>World Euler angles, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new ValueTweener<Vector3>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, DOTween.Lerp, (a, b) => a + b,
                target, (s, e) => new Vector3(Near(s.x, e.x), Near(s.y, e.y), Near(s.z, e.z)));

        private static float Near(float start, float end)
        {
            while (end - start > 180) end -= 360;
            while (end - start < -180) end += 360;
            return end;
        }

        /// <summary>Uniform local scale.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);

        /// <summary>Moves the local position to endValue, arcing up by jumpPower on each jump, ending exactly there.</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            Func<Vector3, Vector3, float, Vector3> arc = (a, b, k) =>
            {
                float p = k * jumps - (float)Math.Floor(k * jumps);
                return DOTween.Lerp(a, b, k) + new Vector3(0, jumpPower * 4 * p * (1 - p), 0);
            };
            var jump = new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, arc, (a, b) => a + b, target);
            return DOTween.Sequence().Append(jump);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration,
                (a, b, k) => new Color(DOTween.Lerp(a.r, b.r, k), DOTween.Lerp(a.g, b.g, k), DOTween.Lerp(a.b, b.b, k), DOTween.Lerp(a.a, b.a, k)),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), target);

        /// <summary>Alpha only.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
    }
}
