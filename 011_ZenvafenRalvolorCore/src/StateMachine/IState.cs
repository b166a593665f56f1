/*
 * Declares the entry and exit hooks each state machine state exposes.
 */
namespace Zenvafen.Ralvolor.Core.StateMachine
{
       public interface IState
       {           
              void OnEntry();

              void OnExit();
       }
}
