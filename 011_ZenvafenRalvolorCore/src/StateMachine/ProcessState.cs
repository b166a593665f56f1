/*
 * Lists five process states; Disconnected is zero, so it is the default.
 */
namespace Zenvafen.Ralvolor.Core.StateMachine
{
    public enum ProcessState
    {
        Disconnected,     
        Discovering,
        Discovered,
        Connected,
        Ready
    }
}
