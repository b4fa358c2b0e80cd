namespace Belmera.Common.Game
{
    /// <summary>
    /// Profile game modes that get a star-time allowance; any other mode (2, Hard) uses the stored times.
    /// </summary>
    public static class GameMode
    {
        public const int Practice = 0;
        public const int Easy = 1;
    }
}
