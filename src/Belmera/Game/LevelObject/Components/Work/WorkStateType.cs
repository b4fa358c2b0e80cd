namespace Belmera.Game.LevelObject.Components.Work
{
    /// <summary>
    /// How a work shows: IGNORE gets no progress bar.
    /// </summary>
    public enum WorkStateType
    {
        PROGRESS,
        IGNORE
    }
}
