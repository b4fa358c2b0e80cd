/*
 * Holds one player's save data as three separate sets of level results, persistent resource
 * counts, achievements and consumed-star totals. _gameMode indexes every per-mode array, so each
 * accessor reads and writes only the current mode's set. Changing GameMode switches all of them at
 * once. Lookups are linear scans of lists, and missing entries are created on demand for level
 * results and resource saves.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.Profiles;

namespace Zenritix.UI
{
    /// <summary>
    /// A plain record of one level's completion and star count, looked up by LevelName.
    /// </summary>
    [Serializable]
    public class LevelResult
    {
        private string _levelName;
        private bool _complete;
        private int _starsCount;

        public string LevelName
        {
            get { return _levelName; }
            set { _levelName = value; }
        }

        public bool Complete
        {
            get { return _complete; }
            set { _complete = value; }
        }

        public int StarsCount
        {
            get { return _starsCount; }
            set { _starsCount = value; }
        }
    }

    [Serializable]
    public class ZenritixPlayerProfile : PlayerProfile
    {
        /// <summary>
        /// Each per-mode array has length 3, one slot for each game mode index from 0 to 2.
        /// </summary>
        private readonly int[] _starsConsumed;
        private int _gameMode;
        
        private readonly List<LevelResult>[] _levelResults;
        private readonly List<PeristentResource>[] _zenritixPeristentResources;
        
        private readonly List<string>[] _achievements;

        public ZenritixPlayerProfile()
        {
            _gameMode = (int)ZenritixGameMode.Normal;
            
            _starsConsumed = new int[3];
            
            _achievements = new List<string>[3];
            
            _achievements[0] = new List<string>();
            _achievements[1] = new List<string>();
            _achievements[2] = new List<string>();
            
            _zenritixPeristentResources = new List<PeristentResource>[3];

            _zenritixPeristentResources[0] = new List<PeristentResource>();
            _zenritixPeristentResources[1] = new List<PeristentResource>();
            _zenritixPeristentResources[2] = new List<PeristentResource>();
            
            _levelResults = new List<LevelResult>[3];

            _levelResults[0] = new List<LevelResult>();
            _levelResults[1] = new List<LevelResult>();
            _levelResults[2] = new List<LevelResult>();
        }

        public int StarsConsumed
        {
            get { return _starsConsumed[_gameMode]; }
        }

        public int GameMode
        {
            get { return _gameMode;}
            set { _gameMode = value; }
        }

        /// <summary>
        /// Sums stars across the current mode's level results; levels with 3, 2 and 0 stars give 5.
        /// Consumed stars are kept separately and are not subtracted here.
        /// </summary>
        public int TotalStarsCount
        {
            get
            {
                var count = 0;

                foreach (var levelResult in _levelResults[_gameMode])
                {
                    count += levelResult.StarsCount;
                }

                return count;
            }
        }

        public void ConsumeStars(int count)
        {
            // Adds to the current mode's consumed total only; other modes are untouched.
            _starsConsumed[_gameMode] += count;
        }

        public LevelResult GetLevelResult(string levelName)
        {
            foreach (var levelResult in _levelResults[_gameMode])
            {
                if (levelResult.LevelName == levelName)
                {
                    return levelResult;
                }
            }

            // A missing level gets a new result with Complete false and 0 stars. It is stored in
            // the list, so later writes through the returned object persist.
            var newLevelResult = new LevelResult {LevelName = levelName};
            
            _levelResults[_gameMode].Add(newLevelResult);
            
            return newLevelResult;
        }

        public override float GetPersistentResourceCount(string resourceName)
        {
            foreach (var zenritixPersistentResource in _zenritixPeristentResources[_gameMode])
            {
                if (zenritixPersistentResource.Name != resourceName)
                {
                    continue;
                }
                
                return zenritixPersistentResource.Count;
            }

            // Unknown resources read as 0.
            return 0;
        }

        public override void SavePersistentResourceCount(string resourceName, float resourceCount)
        {
            var found = false;
            
            foreach (var zenritixPersistentResource in _zenritixPeristentResources[_gameMode])
            {
                if (zenritixPersistentResource.Name != resourceName)
                {
                    continue;
                }

                zenritixPersistentResource.Count = resourceCount;

                found = true;
                
                break;
            }
                
            // Updates the first entry with this name, or appends a new one, so a name added only
            // through this method appears once per mode.
            if(!found)
            {
                _zenritixPeristentResources[_gameMode].Add(new PeristentResource(resourceName, resourceCount));
            }
        }

        public bool IsAchievementComplete(string achievementName)
        {
            return _achievements[_gameMode].Contains(achievementName);
        }

        public void CompleteAchievement(string achievementName)
        {
            // A repeated name is not stored twice, so calling this again has no effect.
            if (!_achievements[_gameMode].Contains(achievementName))
            {
                _achievements[_gameMode].Add(achievementName);
            }
        }
    }
}
