// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxCommand<T>: ICommand running an action with its parameter.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public MvxCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Always true: unlike MvvmCross, this stub takes no canExecute delegate and never
            // raises CanExecuteChanged.
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(ToT(parameter));
        }

        private static T ToT(object parameter)
        {
            if (parameter == null)
                return default(T);
            if (parameter is T typed)
                return typed;
            if (parameter is string text)
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
            return (T)Convert.ChangeType(parameter, typeof(T));
        }
    }
}
