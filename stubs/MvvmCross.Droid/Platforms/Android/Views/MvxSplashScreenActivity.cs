// Stand-in for MvvmCross.Platforms.Android.Views.MvxSplashScreenActivity (MvvmCross 6.x): shows its layout, makes sure
// the setup has run, and when resumed runs the app start (IMvxAppStart.StartAsync) through InitializationComplete.
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public abstract class MvxSplashScreenActivity : global::Android.App.Activity
    {
        private readonly int _resourceId;
        private bool _isResumed;
        private Bundle _bundle;

        protected MvxSplashScreenActivity(int resourceId = 0)
        {
            _resourceId = resourceId;
        }

        protected MvxSplashScreenActivity(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            _bundle = bundle;
            base.OnCreate(bundle);
            if (_resourceId != 0)
                SetContentView(_resourceId);
            // Setup runs synchronously here, in OnCreate. MvvmCross instead starts initialization
            // in the background through InitializeAndMonitor and calls InitializationComplete when
            // it finishes.
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
        }

        protected override void OnResume()
        {
            base.OnResume();
            _isResumed = true;
            _ = InitializationComplete();
        }

        protected override void OnPause()
        {
            _isResumed = false;
            base.OnPause();
        }

        public virtual async Task InitializationComplete()
        {
            if (!_isResumed)
                return;
            await RunAppStartAsync(_bundle);
        }

        protected virtual async Task RunAppStartAsync(Bundle bundle)
        {
            if (Mvx.IoCProvider.TryResolve(out IMvxAppStart startup))
            {
                if (!startup.IsStarted)
                    await startup.StartAsync(GetAppStartHint(bundle));
                else
                    Finish();
            }
        }

        protected virtual object GetAppStartHint(object hint = null) => null;
    }
}
