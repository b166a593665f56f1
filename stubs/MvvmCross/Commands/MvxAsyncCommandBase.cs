// Stand-in for MvvmCross.Commands.MvxAsyncCommandBase (MvvmCross 6.x): runs a task, refuses a second run while one
// is running (unless concurrent runs are allowed), and logs a failing run started from ICommand.Execute.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        private int _concurrentExecutions;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions = false)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public bool IsRunning => _concurrentExecutions > 0;

        protected abstract bool CanExecuteImpl(object parameter);

        protected abstract Task ExecuteAsyncImpl(object parameter);

        public bool CanExecute(object parameter)
        {
            if (!_allowConcurrentExecutions && IsRunning)
                return false;

            return CanExecuteImpl(parameter);
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public async void Execute(object parameter)
        {
            try
            {
                await ExecuteAsync(parameter).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Trace.WriteLine("MvxAsyncCommand : exception executing task : " + exception);
            }
        }

        public void Execute()
        {
            Execute(null);
        }

        /// <summary>
        /// No cancellation token is created or passed to the task, and there is no Cancel method.
        /// MvvmCross's MvxAsyncCommandBase offers both.
        /// </summary>
        public async Task ExecuteAsync(object parameter = null)
        {
            if (!CanExecute(parameter))
                return;

            Interlocked.Increment(ref _concurrentExecutions);
            RaiseCanExecuteChanged();
            try
            {
                await ExecuteAsyncImpl(parameter).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                Interlocked.Decrement(ref _concurrentExecutions);
                RaiseCanExecuteChanged();
            }
        }
    }
}
