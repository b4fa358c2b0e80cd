/*
 * On Start, makes sure a ZenritixPlayerProfile is active, setting the one named "Player" if none
 * is. It then instantiates the UI prefab as a sibling of this object and points its Canvas at the
 * main camera.
 */
using Zenritix.UI;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level
{
    public class LevelUILoader : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefabForUi;

        private GameObject _ui;

        private bool makeScreenshot;

        private void Start()
        {
            ZenritixPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();

            if (profile == null)
            {
                SceneSingleton<ProfileManager>.Instance.SetActiveProfile<ZenritixPlayerProfile>("Player");
            }
            
            _ui = Object.Instantiate(_prefabForUi);
            _ui.transform.SetParent(transform.parent);
            // The prefab's root must carry a Canvas; otherwise GetComponent returns null and this
            // line throws.
            _ui.GetComponent<Canvas>().worldCamera = Camera.main;
        }
    }
}
