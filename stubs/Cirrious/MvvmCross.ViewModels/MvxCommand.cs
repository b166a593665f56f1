// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxCommand: ICommand running an action.
using System;
using System.Windows.Input;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxCommand : ICommand
    {
        private readonly Action _execute;

        public MvxCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Always true here, while MvvmCross's MvxCommand can take a canExecute predicate.
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
