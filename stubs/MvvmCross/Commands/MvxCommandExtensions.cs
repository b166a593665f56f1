// Stand-in for MvvmCross's parameterless Execute()/CanExecute() on a command held as ICommand (MvvmCross 6.x).
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public static class MvxCommandExtensions
    {
        public static void Execute(this ICommand command)
        {
            command.Execute(null);
        }

        public static bool CanExecute(this ICommand command)
        {
            return command.CanExecute(null);
        }
    }
}
