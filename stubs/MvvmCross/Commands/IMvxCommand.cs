// Stand-in for MvvmCross.Commands.IMvxCommand (MvvmCross 6.x).
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();

        void Execute();

        bool CanExecute();
    }
}
