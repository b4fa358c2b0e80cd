/*
 * Declares a MonoBehaviour whose Awake method does nothing.
 */
using Belmera.Utils.Cache;
using UnityEngine;

namespace Zenritix.UI {
    public class CollectorObject : MonoBehaviour {
                
        private void Awake() {
            
        }
    }
}
