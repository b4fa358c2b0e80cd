using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// Keeps the active player profile and saves every named profile to its own file in ProfilesPath
    /// (DataContractSerializer, all fields of the [Serializable] profile). The active profile is saved
    /// whenever the manager switches, renames or deletes, when a scene switch starts and when the
    /// application quits; an unnamed profile is not saved.
    /// </summary>
    public class ProfileManager : ApplicationSingleton<ProfileManager>
    {
        private const string Extension = ".xml";

        private PlayerProfile _activeProfile;

        /// <summary>
        /// The folder of the saved profiles; set before the first profile is used.
        /// </summary>
        public static string ProfilesPath { get; set; }

        protected override void Init()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<SceneSwitcherEvent>(OnSceneSwitcherEvent);
        }

        /// <summary>
        /// The active profile, or null while none is active.
        /// </summary>
        public T GetActiveProfile<T>() where T : PlayerProfile
        {
            return _activeProfile as T;
        }

        /// <summary>
        /// Makes the player's profile active and applies its sound, music and fullscreen settings: the
        /// saved one, else a new one; when it is already active, it is only saved. An empty name
        /// means the player saved last (the last active one), or a new unnamed profile when none is.
        /// </summary>
        public void SetActiveProfile<T>(string playerName) where T : PlayerProfile, new()
        {
            if (_activeProfile != null && _activeProfile.PlayerName == playerName)
            {
                Save();
                return;
            }
            Save();
            if (string.IsNullOrEmpty(playerName))
            {
                playerName = GetProfileFiles().OrderByDescending(File.GetLastWriteTimeUtc).Select(NameOf).FirstOrDefault() ?? string.Empty;
            }
            Activate(Load<T>(playerName));
        }

        /// <summary>
        /// Renames the active profile and its file.
        /// </summary>
        public void RenameActiveProfile(string newName)
        {
            DeleteFile(_activeProfile.PlayerName);
            _activeProfile.PlayerName = newName;
            Save();
        }

        /// <summary>
        /// Deletes the player's file; when that player is the active one, the first remaining profile
        /// becomes active.
        /// </summary>
        public void DeleteProfile<T>(string playerName) where T : PlayerProfile, new()
        {
            DeleteFile(playerName);
            if (_activeProfile != null && _activeProfile.PlayerName == playerName)
            {
                _activeProfile = null;
                Activate(Load<T>(GetProfileNames()[0]));
            }
            else
            {
                Save();
            }
        }

        /// <summary>
        /// The saved players and the active one, sorted.
        /// </summary>
        public List<string> GetProfileNames()
        {
            List<string> names = GetProfileFiles().Select(NameOf).ToList();
            if (_activeProfile != null && !names.Contains(_activeProfile.PlayerName))
            {
                names.Add(_activeProfile.PlayerName);
            }
            names.Sort(StringComparer.Ordinal);
            return names;
        }

        private void Activate(PlayerProfile profile)
        {
            _activeProfile = profile;
            Save();
            AudioManager audioManager = SceneSingleton<AudioManager>.Instance;
            if (audioManager != null)
            {
                audioManager.SetSoundVolume(profile.SoundVolume);
                audioManager.SetMusicVolume(profile.MusicVolume);
            }
            Screen.fullScreen = profile.Fullscreen;
        }

        private void Save()
        {
            if (_activeProfile == null || string.IsNullOrEmpty(_activeProfile.PlayerName))
            {
                return;
            }
            Directory.CreateDirectory(ProfilesPath);
            using (FileStream stream = File.Create(PathOf(_activeProfile.PlayerName)))
            {
                new DataContractSerializer(_activeProfile.GetType()).WriteObject(stream, _activeProfile);
            }
        }

        private static T Load<T>(string playerName) where T : PlayerProfile, new()
        {
            string path = PathOf(playerName);
            if (!File.Exists(path))
            {
                return new T { PlayerName = playerName };
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        private static void DeleteFile(string playerName)
        {
            string path = PathOf(playerName);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private static string[] GetProfileFiles()
        {
            return Directory.Exists(ProfilesPath) ? Directory.GetFiles(ProfilesPath, "*" + Extension) : new string[0];
        }

        /// <summary>
        /// File names escape the player name, so any name makes a valid file name.
        /// </summary>
        private static string PathOf(string playerName)
        {
            return Path.Combine(ProfilesPath, Uri.EscapeDataString(playerName) + Extension);
        }

        private static string NameOf(string path)
        {
            return Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(path));
        }

        private void OnSceneSwitcherEvent(SceneSwitcherEvent sceneSwitcherEvent)
        {
            if (sceneSwitcherEvent.EventSubtype == SceneSwitcherEventType.SwitchStart)
            {
                Save();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        protected override void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<SceneSwitcherEvent>(OnSceneSwitcherEvent);
            Save();
            base.OnDestroy();
        }
    }
}
