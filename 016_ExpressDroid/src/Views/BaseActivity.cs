/*
 * Shared activity base that resolves logging, analytics and screen-name services from the
 * MvvmCross container when it is constructed. On creation it logs the view name, initialises
 * Xamarin.Essentials and records a screen view. Permission results go to Essentials before the
 * base handler. The generic subclass types the view model and tells it when the activity resumes
 * or pauses.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Express.ViewModels;
using MvvmCross.Platforms.Android.Views;
using Android.OS;
using MvvmCross;
using Serilog;
using Xamarin.Essentials;
using Express.Interfaces;
using MvvmCross.ViewModels;

namespace Express.Droid.Views
{
    public class BaseActivity : MvxActivity
    {
        protected readonly ILogger Logger;
        protected IAnalyticsService Tracker;
        readonly IScreenNameService _screenNameService;

        protected string ViewName
        {
            get
            {
                // A name with exactly one dot yields the part after it; any other name is used
                // whole, e.g. "MainActivity" stays "MainActivity".
                return this.GetType().Name.Split('.').Length == 2 ? this.GetType().Name.Split('.')[1] : this.GetType().Name;
            }
        }

        protected BaseActivity()
        {
            this.Logger = Mvx.IoCProvider.Resolve<ILogger>();
            this.Tracker = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            this._screenNameService = Mvx.IoCProvider.Resolve<IScreenNameService>();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Logger.Information(ViewName + " created.");

            // Essentials is initialised with this activity before its APIs are used.
            Platform.Init(this, bundle);

            var screenName = _screenNameService.GetScreenName(this.ViewModel, ViewName);
            this.Tracker.TrackScreen(screenName);
        }
    }

    public abstract class BaseActivity<TViewModel> : BaseActivity where TViewModel : BaseViewModel
    {
        public new TViewModel ViewModel
        {
            // The cast throws if a view model of another type is bound.
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Activation follows base.OnResume, and deactivation precedes base.OnPause, so the
            // view model's activity is bracketed inside the activity's resumed state.
            ViewModel.OnActivated();
        }

        protected override void OnPause()
        {
            ViewModel.OnDeactivated();
            
            base.OnPause();
        }
    }
}
