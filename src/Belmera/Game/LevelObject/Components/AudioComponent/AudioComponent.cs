using UnityEngine;

namespace Belmera.Game.LevelObject.Components.AudioComponent
{
    /// <summary>
    /// The AudioSource a level object plays its sounds on.
    /// </summary>
    public class AudioComponent : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _audioSource;

        public AudioSource AudioSource
        {
            get { return _audioSource; }
        }
    }
}
