/*
 * Acts as the launcher splash activity. It subscribes a domain-wide exception handler that writes
 * the message and stack trace to a timestamped file on external storage. It registers automatic
 * crash uploads and initializes the static resolution, dimension, color and device-model helpers
 * from this activity. It starts `ApplicationService` only if no running service's class name
 * contains that text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Zenvafen.Ralvolor.Core;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Services;
using Zenvafen.Ralvolor.Core.UITest.Droid;
using Zenvafen.Ralvolor.Droid.Helpers;
using Cirrious.MvvmCross.Droid.Views;
using HockeyApp;
using HockeyApp.Android;
using Application = Android.App.Application;
using Exception = System.Exception;
using Path = System.IO.Path;

namespace Zenvafen.Ralvolor.Droid
{
    /// <summary>
    /// Launcher entry point shown in portrait. With `NoHistory`, the splash is not kept on the back
    /// stack after the next screen opens.
    /// </summary>
    [Activity(Label = "RALVOLOR",
        MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/Theme.Splash",
        ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        /// <summary>
        /// App identifier passed to `CrashManager.Register`.
        /// </summary>
        public const string HOCKEYAPP_APPID = "YOUR_HOCKEYAPP_APP_ID";

        protected override void OnCreate(Bundle bundle)
        {
            // Subscribed before `base.OnCreate`, so exceptions raised during framework setup are
            // also logged.
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

            base.OnCreate(bundle);

            // `HockeyCrashManagerSettings` makes stored crashes upload without asking the user.
            CrashManager.Register(this, HOCKEYAPP_APPID, new HockeyCrashManagerSettings());

            // These helpers cache values in static fields, so they must run before any screen
            // reads them.
            ResolutionHelper.InitStaticVariable(this);
            DimensionHelper.InitStaticVariable(this);
            ColorHelper.InitStaticVariable(this);
            DeviceModelHelper.InitStaticVariable();

            // Matches by substring of the class name, so any running service whose name contains
            // "ApplicationService" counts as started.
            var isAppServiceStarted = GetRunningServices().Any(x => x.Contains("ApplicationService"));
            if (!isAppServiceStarted)
            {
                var intent = new Intent(this, typeof(ApplicationService));
                StartService(intent);
            }
        }

        /// <summary>
        /// Passes `Int32.MaxValue` as the limit so that all running services are listed. It returns
        /// only their class names.
        /// </summary>
        IEnumerable<string> GetRunningServices()
        {
            return ((ActivityManager)GetSystemService(ActivityService))
                .GetRunningServices(Int32.MaxValue)
                        .Select(service => service.Service.ClassName)
                        .ToList();
        }
        void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The `H` specifier gives the hour without zero padding: 9 o'clock adds one digit and
            // 21 adds two, so name lengths vary.
            var fileName = $"Ralvolor/log/{DateTime.Now:yyMMddHmmss}log.txt";
            var ex = e.ExceptionObject as Exception;
            // An exception object that is not a `System.Exception` is not logged.
            if (ex != null)
            {
                FileStorageHelper.WriteText(fileName, Storage.External,ex.Message +". "+ex.StackTrace); 
            }

        }
    }

    /// <summary>
    /// Listener that tells the crash manager to upload crash reports automatically.
    /// </summary>
    public class HockeyCrashManagerSettings : CrashManagerListener
    {
        public override bool ShouldAutoUploadCrashes()
        {
            return true;
        }
    }
}
