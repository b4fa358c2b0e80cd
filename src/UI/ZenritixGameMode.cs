/*
 * Three game modes whose numbers are fixed at 0, 1 and 2.
 */
namespace Zenritix.UI
{
    public enum ZenritixGameMode
    {
        Easy = 0,
        Normal = 1,
        Hard = 2
    }
}
