using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using Zenritix.UI.Casket;

namespace Example
{
    /// <summary>
    /// The reward for every gear found: the casket, and the way back to the menu.
    /// </summary>
    public static class CasketScene
    {
        public static void Build()
        {
            GameObject casket = Kit.Image("Casket", null, Kit.Sprite("Casket")).gameObject;
            Kit.Add<Casket>(casket);
            MainScene.Button("BackButton", casket.transform, () => SceneSingleton<SceneSwitcher>.Instance.SwitchScene(Scenes.Main));
        }
    }
}
