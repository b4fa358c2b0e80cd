namespace Belmera.Common.Events
{
    /// <summary>
    /// Common base of every event the EventManager carries.
    /// </summary>
    public abstract class BaseEvent
    {
    }

    /// <summary>
    /// An event with a subtype and a target, both set by the subclass constructors.
    /// </summary>
    public abstract class BaseEvent<TSubtype, TTarget> : BaseEvent
    {
        public TSubtype EventSubtype { get; protected set; }

        public TTarget Target { get; protected set; }
    }
}
