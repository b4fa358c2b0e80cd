/*
 * A map level button that adds two things to the unlock check. A level gated on its own scene
 * starts clickable, and a completed level shows a flag sprite chosen by its star count in the
 * active profile.
 */
using Belmera.Common.Profiles;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Map
{
    public class LevelButton : LevelCheck
    {
        [SerializeField]
        private SceneField _levelScene;
        
        [SerializeField]
        private Sprite _flag1;
        
        [SerializeField]
        private Sprite _flag2;
        
        [SerializeField]
        private Sprite _flag3;

        public SceneField LevelScene
        {
            get { return _levelScene; }
        }

        protected override void Awake()
        {
            base.Awake();

            if (ActiveAfterLevel.SceneName == _levelScene.SceneName)
            {
                Button.interactable = true;
            }
            
            var image = GetComponent<Image>();
            var playerProfile = ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>();

            // GetLevelResult adds an empty entry to the profile when this level has none, so this
            // read can grow the saved data.
            var levelResult = playerProfile.GetLevelResult(_levelScene.SceneName);

            if (!levelResult.Complete)
            {
                return;
            }
            
            // The checks run highest first: 3 or more stars picks _flag3, 2 picks _flag2 and 1
            // picks _flag1. A complete level with 0 stars keeps its current sprite.
            if (levelResult.StarsCount > 2)
            {
                image.sprite = _flag3;
            }
            else if (levelResult.StarsCount > 1)
            {
                image.sprite = _flag2;
            }
            else if (levelResult.StarsCount > 0)
            {
                image.sprite = _flag1;
            }
        }
    }
}
