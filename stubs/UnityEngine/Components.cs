// Stand-in for Unity's built-in components (SpriteMask, Animator, ParticleSystem, AudioSource, Canvas, Camera, Collider): they keep their state, only what this project calls.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class SpriteMask : Component
    {
        [SerializeField] private Sprite _sprite;
        public Sprite sprite { get => _sprite; set => _sprite = value; }
    }

    /// <summary>No state machine: it keeps the last played state and the parameters (triggers read as bools).</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _params = new Dictionary<string, bool>();
        private string _state = "";

        internal string State => _state;

        public void Play(string stateName) => _state = stateName;
        public void SetBool(string name, bool value) => _params[name] = value;
        public bool GetBool(string name) => _params.TryGetValue(name, out bool v) && v;
        /// <summary>
        /// A trigger here stays set until ResetTrigger, whereas in Unity a transition that uses it
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => _params[name] = true;
        public void ResetTrigger(string name) => _params[name] = false;
        /// <summary>
        /// The layer index is ignored, and the state of the last Play is reported at once, whereas
        /// in Unity Play takes effect only at the next animator update.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(_state);
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;
        internal AnimatorStateInfo(string name) { _name = name; }
        public bool IsName(string name) => name == _name;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxGradient _startColor = new MinMaxGradient(Color.white, Color.white);
        [SerializeField] private bool _emission = true;

        public MainModule main => new MainModule(this);

        [Obsolete]
        public bool enableEmission { get => _emission; set => _emission = value; }

        [Obsolete]
        public Color startColor { get => _startColor.colorMin; set => _startColor = new MinMaxGradient(value, value); }

        /// <summary>A handle: writing through a copy changes the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public MinMaxGradient startColor { get => _system._startColor; set => _system._startColor = value; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1;
        [SerializeField] private bool _loop;
        private double _playedAt = double.NaN;

        public AudioClip clip { get => _clip; set => _clip = value; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public bool loop { get => _loop; set => _loop = value; }

        public void Play() => _playedAt = _clip != null ? Time.unscaledNow : double.NaN;
        public void Stop() => _playedAt = double.NaN;

        /// <summary>Until Stop, or until the clip's length has passed (in unscaled time) unless it loops.</summary>
        public bool isPlaying => !double.IsNaN(_playedAt) && _clip != null && isActiveAndEnabled
            && (_loop || Time.unscaledNow - _playedAt < _clip.length);
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private Camera _camera;
        public Camera worldCamera { get => _camera; set => _camera = value; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera of the loaded scenes, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Runtime.LiveObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    // Any active camera qualifies here, whereas Unity's Camera.main returns only
                    // an enabled camera tagged MainCamera.
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }
    }

    public class Collider : Component { }
}
