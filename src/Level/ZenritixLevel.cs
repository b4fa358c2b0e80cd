using Zenritix.UI;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using System;
using Belmera.Common.Game;
using Belmera.Common.Localization;
using Belmera.Common.Triggers;
using Zenritix.Level.Dialogs;
using Zenritix.Level.Tutorial;
using Object = UnityEngine.Object;

namespace Zenritix.Level
{
    /// <summary>
    /// Game-specific level type; adds nothing to the base Level yet, so behaviour comes entirely
    /// from Belmera.Game.Level.Level.
    /// </summary>
    public class ZenritixLevel : Belmera.Game.Level.Level
    {

    }
}
