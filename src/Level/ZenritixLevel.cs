using Zenritix.UI;
using Strategop.Common.Audio;
using Strategop.Common.Events;
using Strategop.Common.Profiles;
using Strategop.Game.Level;
using Strategop.Game.LevelObject;
using Strategop.Game.LevelObject.Components.AudioComponent;
using Strategop.Game.LevelObject.Components.LifeComponent;
using Strategop.Game.Resources;
using Strategop.UI.Modals;
using Strategop.UI.Widgets;
using Strategop.Utils;
using Strategop.Utils.Singleton;
using System;
using Strategop.Common.Game;
using Strategop.Common.Localization;
using Strategop.Common.Triggers;
using Strategop.Game.Factions;
using Strategop.Game.Level.Spawn;
using Strategop.Game.Triggers;
using Zenritix.Level.Dialogs;
using Zenritix.Level.Tutorial;
using Logger = Strategop.Utils.Logger;
using Object = UnityEngine.Object;

namespace Zenritix.Level
{
    /// <summary>
    /// Game-specific level type; adds nothing to the base Level yet, so behaviour comes entirely
    /// from Strategop.Game.Level.Level.
    /// </summary>
    public class ZenritixLevel : Strategop.Game.Level.Level
    {

    }
}
