/*
 * Soundtrack window where each track row can be played, paused or saved to disk. _currentPlaying
 * holds the playing track's index, with -1 meaning the main theme, and UpdateIcons shows the pause
 * icon only on that row. Closing the window returns to the main theme. SaveTrack copies a track
 * file from streaming assets into a folder named after the product.
 */
using System.IO;
using Belmera.Common.Audio;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class Soundtracks : Window
    {
        [SerializeField]
        private AudioClip _mainTrack;

        [SerializeField]
        private AudioClip[] _tracks;

        [SerializeField]
        private Image[] _playPauseIcons;

        [SerializeField]
        private string[] _trackNames;
        
        [SerializeField]
        private Sprite _playIcon;

        [SerializeField]
        private Sprite _pauseIcon;

        [SerializeField]
        private Window _confirmationWindow;

        /// <summary>
        /// -1 means no listed track is playing and the main track is used.
        /// </summary>
        private int _currentPlaying = -1;
        
        public override void Close()
        {
            base.Close();
            _currentPlaying = -1;
            UpdateIcons();
            SceneSingleton<AudioManager>.Instance.PlayMusic(_mainTrack, MusicSwitchType.SimpleSwitch, 1);
        }

        public void PlayPause(int trackIndex)
        {
            // Pressing the playing row again reverts to the main track. The index is shared by
            // _tracks, _playPauseIcons and _trackNames, so those arrays must line up.
            if (_currentPlaying == trackIndex)
            {
                _currentPlaying = -1;
                SceneSingleton<AudioManager>.Instance.PlayMusic(_mainTrack, MusicSwitchType.SimpleSwitch, 1);
            }
            else
            {
                _currentPlaying = trackIndex;
                SceneSingleton<AudioManager>.Instance.PlayMusic(_tracks[trackIndex], MusicSwitchType.SimpleSwitch, 1);
            }
            UpdateIcons();
        }

        public void SaveTrack(int trackIndex)
        {
            string destFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // On macOS builds and in the macOS editor, the file goes into a Documents subfolder of
            // the personal folder.
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                destFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                    "Documents");
            }

            destFolder = Path.Combine(destFolder, Application.productName);
            
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }
            
            // The source is the Soundtrack subfolder of streaming assets, and an existing file of
            // the same name is overwritten.
            File.Copy(Path.Combine(Application.streamingAssetsPath, "Soundtrack", _trackNames[trackIndex]),
                Path.Combine(destFolder, _trackNames[trackIndex]), true);

            _confirmationWindow.Show();
        }
        
        private void UpdateIcons()
        {
            for (int i = 0; i < _playPauseIcons.Length; i++)
            {
                Image image = _playPauseIcons[i];
                image.sprite = i == _currentPlaying ? _pauseIcon : _playIcon;
            }
        }
    }
}
