using System.Collections;
using System.Collections.Generic;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Audio
{
    /// <summary>
    /// Plays sounds at the sound volume and one music track at the music volume. Sounds without an
    /// AudioComponent go to the manager's own sources, one per sound playing at the same time.
    /// </summary>
    public class AudioManager : ApplicationSingleton<AudioManager>
    {
        /// <summary>
        /// The music played from the start, looping.
        /// </summary>
        [SerializeField]
        private AudioClip _music;

        private readonly List<AudioSource> _soundSources = new List<AudioSource>();

        /// <summary>
        /// The AudioData volume of the last sound each source was given.
        /// </summary>
        private readonly Dictionary<AudioSource, float> _dataVolumes = new Dictionary<AudioSource, float>();

        private AudioSource _musicSource;
        private Coroutine _musicFade;
        private float _soundVolume = 1f;
        private float _musicVolume = 1f;

        protected override void Init()
        {
            _musicSource = gameObject.AddComponent<AudioSource>();
            _musicSource.loop = true;
            if (_music != null)
            {
                PlayMusic(_music, MusicSwitchType.SimpleSwitch, 0f);
            }
        }

        /// <summary>
        /// Plays one of the data's clips on the component's AudioSource, or on a free source of the
        /// manager when the component is null; returns that source, or null for null data.
        /// </summary>
        public AudioSource PlaySound(AudioComponent audioComponent, AudioData audioData)
        {
            if (audioData == null)
            {
                return null;
            }
            AudioSource source = audioComponent != null ? audioComponent.AudioSource : GetFreeSource();
            source.clip = audioData.Clips[Random.Range(0, audioData.Clips.Length)];
            source.loop = audioData.Loop;
            source.volume = audioData.Volume * _soundVolume;
            _dataVolumes[source] = audioData.Volume;
            source.Play();
            return source;
        }

        public void StopSound(AudioSource source)
        {
            source.Stop();
        }

        /// <summary>
        /// Replaces the music with the clip, which fades in over time seconds; when that clip is
        /// already playing, nothing changes.
        /// </summary>
        public void PlayMusic(AudioClip clip, MusicSwitchType switchType, float time)
        {
            if (_musicSource.isPlaying && _musicSource.clip == clip)
            {
                return;
            }
            if (_musicFade != null)
            {
                StopCoroutine(_musicFade);
            }
            _musicSource.Stop();
            _musicSource.clip = clip;
            _musicSource.Play();
            _musicFade = StartCoroutine(FadeInMusic(time));
        }

        public void SetSoundVolume(float volume)
        {
            _soundVolume = volume;
            foreach (AudioSource source in new List<AudioSource>(_dataVolumes.Keys))
            {
                if (source == null)
                {
                    // An AudioComponent's source destroyed with its scene.
                    _dataVolumes.Remove(source);
                }
                else
                {
                    source.volume = _dataVolumes[source] * volume;
                }
            }
        }

        public void SetMusicVolume(float volume)
        {
            _musicVolume = volume;
            _musicSource.volume = volume;
        }

        private AudioSource GetFreeSource()
        {
            AudioSource source = _soundSources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                _soundSources.Add(source);
            }
            return source;
        }

        private IEnumerator FadeInMusic(float time)
        {
            for (float elapsed = 0f; elapsed < time; elapsed += Time.unscaledDeltaTime)
            {
                _musicSource.volume = _musicVolume * elapsed / time;
                yield return null;
            }
            _musicSource.volume = _musicVolume;
            _musicFade = null;
        }
    }
}
