// Stand-in for DOTween's static entry point: owns the root tweens and ticks them on Host.Updating.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            Host.Updating += Update;
            Host.Resetting += () => _tweens.Clear();
        }

        /// <summary>Nothing to set up: tweens are linear, autoplayed and killed when complete.</summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp, (a, b) => a + b);

        internal static void Add(Tween t) => _tweens.Add(t);

        /// <summary>Exact at both ends: a*(1-k)+b*k.</summary>
        internal static float Lerp(float a, float b, float k) => a * (1 - k) + b * k;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));

        private static void Update(float deltaTime)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.Dead) t.killed = true;
                if (!t.killed && !t.nested && t.playing) t.Tick(deltaTime);
            }
            _tweens.RemoveAll(t => t.killed || t.nested);
        }
    }
}
