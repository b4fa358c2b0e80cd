/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace Zenritix.UI.Casket {
    public class Casket : MonoBehaviour {

    }
}
