// Stand-in for MvvmCross.Commands.MvxCommand (MvvmCross 6.x): runs the action when CanExecute allows it.
using System;

namespace MvvmCross.Commands
{
    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Func<bool> _canExecute;
        private readonly Action _execute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }

        public void Execute()
        {
            Execute(null);
        }
    }
}
