namespace Belmera.Game.Resources
{
    /// <summary>
    /// A resource counting workers: a task takes them while it is worked and gives them back when done.
    /// </summary>
    public class WorkerResource : Resource
    {
    }
}
