using UnityEngine;

namespace Belmera.Common.Audio
{
    /// <summary>
    /// A sound: AudioManager plays one of its clips, picked at random, at its volume.
    /// </summary>
    public class AudioData : ScriptableObject
    {
        [SerializeField]
        private AudioClip[] _clips;

        [SerializeField]
        private float _volume = 1f;

        [SerializeField]
        private bool _loop;

        public AudioClip[] Clips
        {
            get { return _clips; }
        }

        public float Volume
        {
            get { return _volume; }
        }

        public bool Loop
        {
            get { return _loop; }
        }
    }
}
