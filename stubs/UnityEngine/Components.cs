// Stand-in for Unity's built-in components (SpriteMask, Animator, ParticleSystem, AudioSource, Canvas, Camera, Collider): they keep their state, only what this project calls.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class SpriteMask : Component
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    /// <summary>No state machine: it keeps the last played state and the parameters (triggers read as bools).</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _params = new Dictionary<string, bool>();
        private string _state = "";

        public void Play(string stateName) => _state = stateName;
        public void SetBool(string name, bool value) => _params[name] = value;
        public bool GetBool(string name) => _params.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => _params[name] = true;
        public void ResetTrigger(string name) => _params[name] = false;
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
        [SerializeField] private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white, Color.white);
        [SerializeField] private bool m_Emission = true;

        public MainModule main => new MainModule(this);

        [Obsolete]
        public bool enableEmission { get => m_Emission; set => m_Emission = value; }

        [Obsolete]
        public Color startColor { get => m_StartColor.colorMin; set => m_StartColor = new MinMaxGradient(value, value); }

        /// <summary>A handle: writing through a copy changes the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public MinMaxGradient startColor { get => _system.m_StartColor; set => _system.m_StartColor = value; }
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
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1;
        [SerializeField] private bool m_Loop;
        private double _playedAt = double.NaN;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }

        public void Play() => _playedAt = m_Clip != null ? Time.unscaledNow : double.NaN;
        public void Stop() => _playedAt = double.NaN;

        /// <summary>Until Stop, or until the clip's length has passed (in unscaled time) unless it loops.</summary>
        public bool isPlaying => !double.IsNaN(_playedAt) && m_Clip != null && isActiveAndEnabled
            && (m_Loop || Time.unscaledNow - _playedAt < m_Clip.length);
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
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
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }
    }

    public class Collider : Component { }
}
