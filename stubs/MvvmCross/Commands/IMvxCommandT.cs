// Stand-in for MvvmCross.Commands.IMvxCommand<T> (MvvmCross 6.x).
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand<T> : ICommand
    {
        void RaiseCanExecuteChanged();

        void Execute(T parameter);

        bool CanExecute(T parameter);
    }
}
