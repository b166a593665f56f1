// Stand-in for MvvmCross.ViewModels.MvxAppStart (MvvmCross 6.x): runs the app's Startup once, then
// NavigateToFirstViewModel.
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _isStarted;

        protected readonly IMvxNavigationService NavigationService;

        protected readonly IMvxApplication Application;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        public void Start(object hint = null)
        {
            StartAsync(hint).GetAwaiter().GetResult();
        }

        public async Task StartAsync(object hint = null)
        {
            // Only the first call starts; later calls do nothing.
            if (Interlocked.CompareExchange(ref _isStarted, 1, 0) == 1)
                return;

            await ApplicationStartup(hint).ConfigureAwait(false);
            await NavigateToFirstViewModel(hint).ConfigureAwait(false);
        }

        protected virtual Task ApplicationStartup(object hint = null)
        {
            return Application.Startup();
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);

        public virtual bool IsStarted => _isStarted == 1;
    }
}
