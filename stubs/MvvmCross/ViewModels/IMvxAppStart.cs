// Stand-in for MvvmCross.ViewModels.IMvxAppStart (MvvmCross 6.x): opens the first screen.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxAppStart
    {
        void Start(object hint = null);

        Task StartAsync(object hint = null);

        bool IsStarted { get; }
    }
}
