/*
 * Scanning state whose entry and exit raise StartScanningEvent and StopScanningEvent. StateMachine
 * runs both hooks on every transition, including discovering to discovering, so a repeated
 * StartScan raises both again.
 */
using System;

namespace Zenvafen.Ralvolor.Core.StateMachine
{
    public class DiscoveringState : IState
    {
        public event EventHandler<EventArgs> StartScanningEvent;

        public event EventHandler<EventArgs> StopScanningEvent;

        public void OnEntry()
        {
            if (StartScanningEvent != null)
            {
                StartScanningEvent(this, EventArgs.Empty);
            }
        }

        public void OnExit()
        {
            if (StopScanningEvent != null)
            {
                StopScanningEvent(this, EventArgs.Empty);
            }
        }
    }
}
