using System;
using System.IO;
using AndroidHost;
using Xunit;

namespace Galratro.Tests
{
    /// <summary>
    /// Starts the galratro Android app (005) in the Android host stand-in, on its own storage folder, with the core's
    /// addresses on the server stand-in.
    /// </summary>
    public static class DroidHost
    {
        /// <summary>The app last started.</summary>
        public static AppDriver Current { get; private set; }

        /// <summary>Starts the app on a fresh device (its own storage: no member signed in), or again on a device's storage.</summary>
        public static AppDriver Start(string storage = null)
        {
            TestServer.Start();
            // the previous test's app finishes what it still has in flight, on its own core, before this app replaces it
            Current?.Wait(2000);
            storage = storage ?? Path.Combine(Path.GetTempPath(), "galratro-droid-tests", Guid.NewGuid().ToString("N"));
            var d = AppDriver.Start(typeof(galratro.droid.SplashActivity).Assembly, storage);
            d.WaitFor(() => d.Current != null && !(d.Current is galratro.droid.SplashActivity), 20000);
            d.Pump();
            Current = d;
            return d;
        }

        /// <summary>Logs in and waits for the home page of the member's purpose.</summary>
        public static void LogInHome(AppDriver d, string account, string password)
        {
            LogInTabs(d, account, password);
            // the home page is ready once its model has loaded the member's page
            d.WaitFor(() => d.Find("viewpager")?.Visibility == Android.Views.ViewStates.Visible, 20000);
        }

        /// <summary>Logs in through the login screen and waits for the home tabs (declining the once-a-day location prompt).</summary>
        public static void LogInTabs(AppDriver d, string account, string password)
        {
            LogIn(d, account, password);
            if (!d.WaitFor(() => d.Current is galratro.droid.HomeTabActivity, 20000))
                throw new InvalidOperationException("not at home: " + d.Show());
            // home asks in its start, so the prompt is up once home is
            if (d.Dialog != null)
                DeclineLocation(d);
        }

        /// <summary>Opens the diary tab (the third); its first visit in a run asks for the location, which is declined.</summary>
        public static void OpenDiaryTab(AppDriver d, string tabs)
        {
            d.Select(tabs, 2);
            DeclineLocation(d);
        }

        /// <summary>Declines the location prompt, which must be the dialog shown.</summary>
        static void DeclineLocation(AppDriver d)
        {
            Assert.Contains("-- dialog: 應用程式將開始使用您的位置", d.Show());
            d.Tap("negative");
        }

        /// <summary>Logs in through the login screen (once its form is up).</summary>
        public static void LogIn(AppDriver d, string account, string password)
        {
            d.WaitFor(() => d.Current is galratro.droid.LoginActivity && d.Find("txtAccount") != null, 20000);
            d.Type("txtAccount", account);
            d.Type("txtPassword", password);
            d.Tap("btnLogin");
        }
    }
}
