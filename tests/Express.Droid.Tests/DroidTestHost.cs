using System;
using System.IO;
using System.Linq;
using Android.Runtime;
using AndroidHost;
using Express.Configuration;
using Express.Services.Data.CacheUpdateHelper;
using MvvmCross;
using MvvmCross.Base;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Express.Tests
{
    /// <summary>
    /// Starts the Android app (016) in the Android host stand-in against the local ExpressServer
    /// stand-in: the screens are driven through the views and their MvxBind bindings.
    /// </summary>
    public sealed class DroidTestHost : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "express-droid-tests", Guid.NewGuid().ToString("N"));

        public ExpressServer.ExpressServer Server { get; }
        public AppDriver App { get; }

        private readonly StringWriter _errors = new StringWriter();
        private readonly TextWriter _oldError = Console.Error;

        /// <summary>What the app and the host wrote to standard error (host warnings, failures).</summary>
        public string Errors => _errors.ToString();

        public DroidTestHost(Action<ExpressServer.ExpressStore> seed = null, Android.Net.Uri link = null)
        {
            Console.SetError(TextWriter.Synchronized(_errors));
            Server = new ExpressServer.ExpressServer();
            seed?.Invoke(Server.Store);
            Server.Start();
            ApiAddressSetting.BaseWebApiAddress = Server.BaseAddress;
            MvxSingleton.ClearAllSingletons();
            // the presented view model and the activity lifecycle callbacks are statics of the process: a new start has
            // none (else the previous tests' apps hear this app's activities and call its server)
            Express.Presentation.PresentationSource.CurrentPresentedViewModel = null;
            Android.App.ActivityLifecycle.Callbacks.Clear();
            Xamarin.Essentials.EssentialsHost.Reset();
            Android.Locations.LocationManager.EnabledProviders.Clear();
            Android.Locations.LocationManager.LastKnownLocations.Clear();
            App = AppDriver.Start(typeof(Express.Droid.MainApplication).Assembly, _root, link);
        }

        /// <summary>Gives the device's GPS this last known position (as ANDROID_LOCATION does for a run).</summary>
        public void SetDeviceLocation(double latitude, double longitude)
        {
            Android.Locations.LocationManager.EnabledProviders.Add(Android.Locations.LocationManager.GpsProvider);
            Android.Locations.LocationManager.LastKnownLocations[Android.Locations.LocationManager.GpsProvider] =
                new Android.Locations.Location(Android.Locations.LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude };
        }

        /// <summary>Runs the UI queue until the condition on the server's data holds, read under the lock the server writes it under.</summary>
        public bool WaitForServer(Func<bool> condition, int timeoutMillis = 10000) => App.WaitFor(() => { lock (Server.Store) return condition(); }, timeoutMillis);

        /// <summary>Waits (pumping the UI queue) until an activity of this type is on top.</summary>
        public T WaitForActivity<T>(int timeoutMillis = 15000) where T : class
        {
            App.WaitFor(() => App.Current is T && App.Current.ContentRoot != null && App.Current.IsResumed, timeoutMillis);
            App.Pump();
            return App.Current as T ?? throw new InvalidOperationException("expected " + typeof(T).Name + ", the screen is:\n" + App.Show());
        }

        /// <summary>Waits until the view is on the screen and enabled (its command can run), then taps it.</summary>
        public void TapWhenReady(string id, int timeoutMillis = 15000)
        {
            App.WaitFor(() =>
            {
                DismissNotice();
                var v = App.Find(id);
                return v != null && v.Enabled && v.IsShown && (App.Dialog == null || App.Dialog.ContentRoot?.FindViewById(v.Id) == v);
            }, timeoutMillis);
            App.Tap(id);
        }

        /// <summary>
        /// Dismisses a "You have been logged out" notice the app shows on its own (a refused token refresh) when it
        /// stands in front of the view a test waits for.
        /// </summary>
        public void DismissNotice()
        {
            if (App.Dialog != null && App.Find("dialog_confirm_btn") is Android.Views.View ok && ok.IsShown && ok.Enabled
                && App.Show().Contains("logged out"))
                App.Tap("dialog_confirm_btn");
        }

        public void Dispose()
        {
            // the app's cache updater loops in the background; it stops with the app
            if (Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve<ICacheUpdateHelperService>(out var cacheUpdater))
                cacheUpdater.Stop();
            // lets the app's in-flight background handlers finish against this app's container
            App.Wait(1500);
            Console.SetError(_oldError);

            Server.Dispose();
            try { Directory.Delete(_root, true); } catch (Exception) { }
        }
    }
}
