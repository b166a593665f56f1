/*
 * Carries the new state to StateChanged handlers; StateMachine uses only the one-argument
 * constructor, so Id stays null for its events.
 */
using System;

namespace Zenvafen.Ralvolor.Core.StateMachine
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(IState state)
        {
            State = state;
        }

        public StateChangedEventArgs(IState state, string id)
        {
            State = state;
            Id = id;
        }

        public string Id;
        public IState State;
    }
}
