namespace Zenvafen.Ralvolor.Droid
{
    /// <summary>
    /// Last activity lifecycle callback seen by RalvolorApp.
    /// </summary>
    public enum ActivityState
    {
        Created,
        Started,
        Resumed,
        Paused,
        SaveInstanceState,
        Stopped
    }
}
