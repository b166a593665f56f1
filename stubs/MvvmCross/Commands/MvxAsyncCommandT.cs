// Stand-in for MvvmCross.Commands.MvxAsyncCommand<T> (MvvmCross 6.x): an async command with a typed parameter.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand, IMvxCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter)
        {
            return CanExecute((object)parameter);
        }

        public void Execute(T parameter)
        {
            Execute((object)parameter);
        }

        public Task ExecuteAsync(T parameter)
        {
            return ExecuteAsync((object)parameter);
        }

        protected override bool CanExecuteImpl(object parameter)
        {
            return _canExecute == null || _canExecute(ToParameter<T>(parameter));
        }

        protected override Task ExecuteAsyncImpl(object parameter)
        {
            return _execute(ToParameter<T>(parameter));
        }
    }
}
