using Belmera.Utils.Tags;
using UnityEngine;

namespace Belmera.Game.Road
{
    public interface IWaypoint
    {
        Vector3 Position { get; }

        TagCollection Tags { get; }
    }
}
