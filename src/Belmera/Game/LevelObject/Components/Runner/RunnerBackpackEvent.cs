/*
 * Event a runner dispatches when carrying resources, sent before they are added to the level, so
 * listeners still see the old resource counts and the list exactly as the runner received it.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;

namespace Belmera.Game.LevelObject.Components.Runner
{
    public enum RunnerBackpackEventType
    {
        Carried
    }

    /// <summary>
    /// A runner carries resources to the level.
    /// </summary>
    public class RunnerBackpackEvent : BaseEvent<RunnerBackpackEventType, RunnerComponent>
    {
        public RunnerBackpackEvent(RunnerComponent target, List<ResourceValue> resources)
        {
            EventSubtype = RunnerBackpackEventType.Carried;
            Target = target;
            Resources = resources;
        }

        public List<ResourceValue> Resources { get; private set; }
    }
}
