/*
 * An options window that applies sound, music, fullscreen, tutorial and cursor changes at once to
 * the active profile and the engine. It also keeps the values that were in place when it opened.
 * Show takes that snapshot and loads it into the controls, and each change handler writes one
 * setting straight through. Discard writes the snapshot back to both profile and engine, then
 * closes, undoing every change made since Show.
 */
using Zenritix.Level.GameCursor;
using Belmera.Common.Audio;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;
                              
namespace Zenritix.UI
{
    public class Options : Window
    {
        [SerializeField]
        private Slider _soundSlider;
        
        [SerializeField]
        private Slider _musicSlider;
        
        [SerializeField]
        private Toggle _fullscreenToggle;

        [SerializeField]
        private Toggle _tutorialToggle;

        [SerializeField]
        private Toggle _cursorToggle;
        
        private bool _initialFullscreen;
        
        private bool _initialTutorial;
        
        private bool _initialCursor;
        
        private float _initialSound;
        private float _initialMusic;

        public override void Show()
        {
            base.Show();

            var playerProfile = ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>();

            _initialMusic = playerProfile.MusicVolume;
            _initialSound = playerProfile.SoundVolume;
            _initialFullscreen = playerProfile.Fullscreen;
			_initialCursor = playerProfile.SystemCursor;
            // The tutorial setting is stored as a persistent resource named "tutorial". Any count
            // above 0 reads as on, and the handlers write 1 or 0.
            _initialTutorial = playerProfile.GetPersistentResourceCount("tutorial") > 0;
            
            // The controls are set after the snapshot is taken, so the snapshot reflects the
            // profile rather than the controls.
            _soundSlider.value = _initialSound;
            _musicSlider.value = _initialMusic;
            _fullscreenToggle.isOn = _initialFullscreen;
            _tutorialToggle.isOn = _initialTutorial;
            _cursorToggle.isOn = _initialCursor;
        }

        public void OnSoundChange(float value)
        {
            ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().SoundVolume = value;
            
            AudioManager.Instance.SetSoundVolume(value);
        }
        
        public void OnMusicChange(float value)
        {
            ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().MusicVolume = value;
            
            AudioManager.Instance.SetMusicVolume(value);
        }

        public void OnFullscreenChange()
        {
            ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().Fullscreen = _fullscreenToggle.isOn;
            
            Screen.fullScreen = _fullscreenToggle.isOn;
        }

        public void OnTutorialChange()
        {
            // Saved for the current game mode only, since the profile keeps persistent resources
            // per mode.
            ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().SavePersistentResourceCount("tutorial", _tutorialToggle.isOn ? 1f : 0f);
        }

        public void OnCursorChange()
        {
            ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().SystemCursor = _cursorToggle.isOn;

            // The profile is written before UpdateSystemCursor, which takes no value and is called
            // to apply the change.
            CursorManager.Instance.UpdateSystemCursor();
        }

        public void Discard()
        {
            var playerProfile = ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>();
            
            playerProfile.SoundVolume = _initialSound;
            playerProfile.MusicVolume = _initialMusic;
            playerProfile.Fullscreen = _initialFullscreen;
			playerProfile.SystemCursor = _initialCursor;
            playerProfile.SavePersistentResourceCount("tutorial", _initialTutorial ? 1 : 0);
            
            AudioManager.Instance.SetSoundVolume(_initialSound);
            AudioManager.Instance.SetMusicVolume(_initialMusic);
            // The cursor refresh follows the profile reset above, so it runs after the restored
            // flag is written.
            CursorManager.Instance.UpdateSystemCursor();

            Screen.fullScreen = _initialFullscreen;
            
            Close();
        }
    }
}
