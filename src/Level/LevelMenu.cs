/*
 * In-level menu window that pauses the level while open and unpauses it on close, opens the
 * options window, and restarts by reloading the active scene by name.
 */
using Zenritix.UI;
using Belmera.Common.SceneManagement;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenritix.Level
{
    public class LevelMenu : Window
    {
        [SerializeField]
        private Window _optionsWindow;

        public override void Show()
        {
            base.Show();
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
        }

        public override void Close()
        {
            base.Close();
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = false;
        }

        public void Options()
        {
            _optionsWindow.Show();
        }

        public void Restart()
        {
            // Pause is set before the switch, so play stays frozen while the same scene reloads.
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
            SceneSingleton<SceneSwitcher>.Instance.SwitchScene(SceneManager.GetActiveScene().name);
        }
    }
}
