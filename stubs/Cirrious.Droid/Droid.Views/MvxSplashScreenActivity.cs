// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Droid.Views.MvxSplashScreenActivity: runs the app's Setup once, then the app start.
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
    public abstract class MvxSplashScreenActivity : Activity
    {
        private bool _started;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var setupType = GetType().Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t));
            if (setupType == null)
                throw new InvalidOperationException("No MvxAndroidSetup found in " + GetType().Assembly.GetName().Name);
            var setup = (MvxAndroidSetup)Activator.CreateInstance(setupType, ApplicationContext);
            setup.Initialize();
        }

        /// <summary>The first view model is shown once the splash is on screen.</summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (_started)
                return;
            _started = true;
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }
}
