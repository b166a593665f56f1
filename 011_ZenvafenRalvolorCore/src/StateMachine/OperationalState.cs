/*
 * State with no actions; the StateMachine table only leaves it, to idle on Disconnect.
 */
namespace Zenvafen.Ralvolor.Core.StateMachine
{
    public class OperationalState : IState
    {
        public void OnEntry()
        {
        }

        public void OnExit()
        {
        }
    }
}
