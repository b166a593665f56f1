// Stand-in for MvvmCross.Commands.IMvxAsyncCommand (MvvmCross 6.x).
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    /// <summary>
    /// A command that can be awaited.
    /// </summary>
    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);

        bool IsRunning { get; }
    }
}
