namespace Belmera.Common.Audio
{
    public enum MusicSwitchType
    {
        /// <summary>
        /// The old music stops at once and the new one fades in.
        /// </summary>
        SimpleSwitch
    }
}
