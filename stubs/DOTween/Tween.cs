// Stand-in for DOTween's tween types: a small linear tween engine on the Unity stand-in's clock, only what this project calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo }
    public enum LogBehaviour { ErrorsOnly }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        /// <summary>Called once, after the last loop.</summary>
        public TweenCallback onComplete;

        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isRelative, playing = true, nested, started, killed, completed;
        private float _elapsed;

        internal Tween() => DOTween.Add(this);

        /// <summary>The length built so far, times the loops (infinite loops: infinity).</summary>
        public float Duration() => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>True once the target object is destroyed: the tween is then killed.</summary>
        internal virtual bool Dead => false;

        /// <summary>Reads the start values; called when the tween first runs.</summary>
        internal virtual void Startup() { }

        /// <summary>Renders the tween at a time inside one loop.</summary>
        internal abstract void Render(float time);

        /// <summary>A root tween's step: autoplayed, killed after completing.</summary>
        internal void Tick(float deltaTime)
        {
            _elapsed += deltaTime;
            float full = Duration();
            bool end = _elapsed >= full - 1e-4f;
            killed = end;
            Goto(end ? full : _elapsed);
        }

        /// <summary>Renders at a time from 0 to the full duration, loops included; onComplete on reaching the end.</summary>
        internal void Goto(float t)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = Duration();
            int loop = 0;
            float local = duration;
            if (duration > 0)
            {
                loop = (int)Math.Floor(t / duration);
                if (loops >= 0 && loop >= loops) loop = loops - 1;
                local = Math.Min(t - loop * duration, duration);
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Render(local);
            if (t >= full && !completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>Tweens one value linearly between start and end (read lazily, when it first runs).</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _get;
        private readonly DOSetter<T> _set;
        private readonly T _value;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, T> _add;
        private readonly Func<T, T, T> _fixEnd;
        private readonly UnityEngine.Object _target;
        private T _start, _end;

        internal ValueTweener(DOGetter<T> get, DOSetter<T> set, T value, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add,
            UnityEngine.Object target = null, Func<T, T, T> fixEnd = null)
        {
            _get = get;
            _set = set;
            _value = value;
            this.duration = duration;
            _lerp = lerp;
            _add = add;
            _target = target;
            _fixEnd = fixEnd;
        }

        internal override bool Dead => !ReferenceEquals(_target, null) && _target == null;

        internal override void Startup()
        {
            _start = _get();
            _end = isRelative ? _add(_start, _value) : _value;
            if (_fixEnd != null) _end = _fixEnd(_start, _end);
        }

        internal override void Render(float time)
        {
            if (Dead) return;
            _set(_lerp(_start, _end, duration > 0 ? time / duration : 1));
        }
    }

    /// <summary>A timeline of tweens and callbacks; nested tweens are driven by it only.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        private readonly List<float> _rendered = new List<float>();
        private float _lastAt, _lastTime = -1;

        internal Sequence() { }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(_lastAt, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            _items.Add((atPosition, t, null));
            _rendered.Add(-1);
            _lastAt = atPosition;
            duration = Math.Max(duration, atPosition + t.Duration());
            return this;
        }

        /// <summary>Fires when the playhead passes the current end.</summary>
        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add((duration, null, callback));
            _rendered.Add(-1);
            _lastAt = duration;
            return this;
        }

        /// <summary>Items reached by the playhead are rendered at their own time (in reverse order when going back);
        /// a nested tween reads its start values when first reached.</summary>
        internal override void Render(float time)
        {
            bool back = time < _lastTime;
            float prev = _lastTime;
            _lastTime = time;
            for (int n = 0; n < _items.Count; n++)
            {
                int i = back ? _items.Count - 1 - n : n;
                var (at, tween, callback) = _items[i];
                if (callback != null)
                {
                    if (!back && prev < at && at <= time) callback();
                    continue;
                }
                if (!tween.started && time < at) continue;
                float t = Math.Max(0, Math.Min(time - at, tween.Duration()));
                if (t == _rendered[i]) continue;
                _rendered[i] = t;
                tween.Goto(t);
            }
        }
    }
}
