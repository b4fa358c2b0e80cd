/*
 * Offers one action that quits the application through Unity's Application.Quit.
 */
using UnityEngine;

namespace Zenritix.UI.Main
{
    public class MainMenu : MonoBehaviour
    {
        public void Quit()
        {
            Application.Quit();
        }
    }
}
