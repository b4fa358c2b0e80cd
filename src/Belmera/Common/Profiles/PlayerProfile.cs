/*
 * Holds one player's name, audio, display and cursor settings, plus named resource counts kept
 * between sessions. ProfileManager creates or loads instances, sets PlayerName through the
 * internal setter, and serializes every field. Resources are looked up by exact name, so each name
 * keeps one entry while entries go through SavePersistentResourceCount.
 */
using System;
using System.Collections.Generic;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// A player's saved settings and persistent resources. Subclasses must stay [Serializable]: every
    /// field, private ones included, is saved by the ProfileManager.
    /// </summary>
    [Serializable]
    public class PlayerProfile
    {
        private string _playerName;
        private float _soundVolume = 1f;
        private float _musicVolume = 1f;
        private bool _fullscreen = true;
        private bool _systemCursor;
        /// <summary>
        /// Entries are only added or updated by the shown members, never removed.
        /// </summary>
        private readonly List<PeristentResource> _persistentResources = new List<PeristentResource>();

        public string PlayerName
        {
            get { return _playerName; }
            // Internal, so only code in this assembly, such as ProfileManager when loading or
            // renaming, changes the name that picks the save file.
            internal set { _playerName = value; }
        }

        public float SoundVolume
        {
            get { return _soundVolume; }
            set { _soundVolume = value; }
        }

        public float MusicVolume
        {
            get { return _musicVolume; }
            set { _musicVolume = value; }
        }

        public bool Fullscreen
        {
            get { return _fullscreen; }
            set { _fullscreen = value; }
        }

        public bool SystemCursor
        {
            get { return _systemCursor; }
            set { _systemCursor = value; }
        }

        /// <summary>
        /// The saved count, 0 for a resource never saved.
        /// </summary>
        public virtual float GetPersistentResourceCount(string resourceName)
        {
            PeristentResource resource = _persistentResources.Find(r => r.Name == resourceName);
            return resource == null ? 0f : resource.Count;
        }

        public virtual void SavePersistentResourceCount(string resourceName, float resourceCount)
        {
            // The first save of a name adds an entry; later saves overwrite its count in place.
            PeristentResource resource = _persistentResources.Find(r => r.Name == resourceName);
            if (resource == null)
            {
                _persistentResources.Add(new PeristentResource(resourceName, resourceCount));
            }
            else
            {
                resource.Count = resourceCount;
            }
        }
    }
}
