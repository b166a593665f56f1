/*
 * Initial state and the target of every Disconnect; its hooks do nothing.
 */
namespace Zenvafen.Ralvolor.Core.StateMachine
{
    public class IdleState : IState
    {
        public void OnEntry()
        {
        }

        public void OnExit()
        {
        }
    }
}
