/*
 * Table-driven state machine over four shared state instances. A dictionary maps each (current
 * state, command) pair to the next state; MoveNext looks the pair up, runs the exit and entry
 * hooks, updates CurrentState, and raises StateChanged only when the state object changes. A pair
 * missing from the table throws, so callers may issue only commands the current state allows:
 * Connected while already in ConnectedState throws, for example. Self-transitions such as idle on
 * Disconnect or discovering on StartScan run the hooks but raise no event.
 */
using System;
using System.Collections.Generic;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Core.StateMachine
{
    public class StateMachine : IStateMachine
    {
        private readonly ConnectedState _connected = new ConnectedState();
        private readonly DiscoveringState _discovering = new DiscoveringState();
        private readonly IdleState _idle = new IdleState();
        private readonly object _lock = new object();
        private readonly OperationalState _operational = new OperationalState();
        private readonly Dictionary<StateTransition, IState> _transitions;

        public StateMachine()
        {
            CurrentState = _idle;
            // Every state accepts Disconnect, leading to idle; Connected is accepted only from
            // idle or discovering, and StartScan only from idle or discovering.
            _transitions = new Dictionary<StateTransition, IState>
            {
                {new StateTransition(_idle, Command.Disconnect), _idle},
                {new StateTransition(_idle, Command.Connected), _connected},
                {new StateTransition(_idle, Command.StartScan), _discovering},
                {new StateTransition(_discovering, Command.StartScan), _discovering},
                {new StateTransition(_discovering, Command.Connected), _connected},
                {new StateTransition(_discovering, Command.Disconnect), _idle},
                {new StateTransition(_connected, Command.Disconnect), _idle},
                {new StateTransition(_operational, Command.Disconnect), _idle},
            };
        }

        /// <summary>
        /// Exit runs on the old state before entry on the new one, both inside the lock;
        /// CurrentState itself is assigned by MoveNext after the lock is released.
        /// </summary>
        public IState GetNext(Command command)
        {
            lock (_lock)
            {
                var transition = new StateTransition(CurrentState, command);
                IState nextState;
                if (!_transitions.TryGetValue(transition, out nextState))
                    throw new Exception("Invalid transition: " + CurrentState + " -> " + command);
                CurrentState.OnExit();
                nextState.OnEntry();
                return nextState;
            }
        }

        public IState CurrentState { get; private set; }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>
        /// StateChanged is raised outside the lock, on the caller's thread, with the new state.
        /// </summary>
        public IState MoveNext(Command command)
        {
            var prevState = CurrentState;
            CurrentState = GetNext(command);
            if (StateChanged != null && prevState != CurrentState)
            {
                StateChanged(this, new StateChangedEventArgs(CurrentState));
            }

            return CurrentState;
        }

        public void StartScan()
        {
            MoveNext(Command.StartScan);
        }

        public void Connected(IBleDevice device)
        {
            // The device is stored before the transition so ConnectedState holds it by the time
            // StateChanged handlers run.
            _connected.BleDevice = device;
            MoveNext(Command.Connected);
        }

        public void Disconnected()
        {
            MoveNext(Command.Disconnect);
        }

        /// <summary>
        /// Dictionary key: two transitions are equal when they hold the same state instance,
        /// compared by reference, and the same command. This works because each state is one shared
        /// instance, and the hash combines the same two parts that Equals compares.
        /// </summary>
        private class StateTransition
        {
            private readonly Command _command;
            private readonly IState _currentState;

            public StateTransition(IState currentState, Command command)
            {
                _currentState = currentState;
                _command = command;
            }

            public override int GetHashCode()
            {
                return 17 + 31*_currentState.GetHashCode() + 31*_command.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                var other = obj as StateTransition;
                return other != null && _currentState == other._currentState && _command == other._command;
            }
        }
    }
}
