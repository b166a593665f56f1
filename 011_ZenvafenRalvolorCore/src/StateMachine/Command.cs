/*
 * Lists the three commands that IStateMachine's GetNext and MoveNext take.
 */
namespace Zenvafen.Ralvolor.Core.StateMachine
{
       public enum Command
       {    
              StartScan,
              Connected,
              Disconnect
       }
}
