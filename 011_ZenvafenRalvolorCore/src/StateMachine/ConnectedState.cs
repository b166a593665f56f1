/*
 * State entered once notifications are subscribed; holds the device that StateMachine.Connected
 * stores before the transition.
 */
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Core.StateMachine
{
    public class ConnectedState : IState
    {
        public IBleDevice BleDevice { get; set; }

        public void OnEntry()
        {
        }

        public void OnExit()
        {
        }
    }
}
