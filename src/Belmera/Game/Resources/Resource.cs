using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// A kind of level resource; the asset name is its identity for the game (profiles, cheats, workers).
    /// </summary>
    public class Resource : ScriptableObject
    {
    }
}
