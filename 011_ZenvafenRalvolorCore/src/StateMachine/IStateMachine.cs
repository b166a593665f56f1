/*
 * Holds a current state and raises StateChanged. GetNext and MoveNext each map a Command to an
 * IState, beside calls for scanning, connecting an IBleDevice and disconnection.
 */
namespace Zenvafen.Ralvolor.Core.StateMachine
{
       using System;
       using Zenvafen.Ralvolor.Bluetooth.Models;

       public interface IStateMachine
       {
              event EventHandler<StateChangedEventArgs> StateChanged;

              IState CurrentState { get; }

              IState GetNext(Command command);

              IState MoveNext(Command command);

              void StartScan();

              void Connected(IBleDevice device);

              void Disconnected();
       }
}
