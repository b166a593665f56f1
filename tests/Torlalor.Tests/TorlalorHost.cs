using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Dorvodor.Xvds;
using AndroidHost;
using GalaSoft.MvvmLight.Ioc;
using Rp1210Drivers;
using Torlalor.Mobile.Droid.Activities;

namespace Torlalor.Tests
{
    /// <summary>
    /// Starts the app in the Android host with fresh storage (the host gives it an empty HOME), no fed
    /// adapters, and fresh services and view models.
    /// </summary>
    internal static class TorlalorHost
    {
        public static readonly string[] Drivers = { "nblr32", "nuln2r32", "cil7r32", "cimr32", "cim16r32", "nedl3r32", "cmlnr32" };

        public static AppDriver Start()
        {
            var root = Path.Combine(Path.GetTempPath(), "torlalor-tests", Guid.NewGuid().ToString("N"));
            foreach (var driver in Drivers)
            {
                Rp1210DriverFeed.Reset(driver);
            }

            RestoreAppXvdsClient();
            DropInstances();
            return AppDriver.Start(typeof(SplashActivity).Assembly, Path.Combine(root, "storage"));
        }

        /// <summary>Opens a screen directly, as the screens behind the update gate are reached.</summary>
        public static void Open<TActivity>(this AppDriver driver, Action<Intent> extras = null)
        {
            var intent = new Intent(driver.Current, typeof(TActivity));
            extras?.Invoke(intent);
            driver.Current.StartActivity(intent);
            driver.Pump();
        }

        private static Func<IXvdsClient> appXvdsClient;

        /// <summary>Registers an XVDS client made by the test in place of the one the app registers (until the next Start).</summary>
        public static void UseXvdsClient(Func<IXvdsClient> client)
        {
            if (appXvdsClient == null)
            {
                var factories = (IDictionary)typeof(SimpleIoc).GetField("_factories", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SimpleIoc.Default);
                appXvdsClient = (Func<IXvdsClient>)((IDictionary)factories[typeof(IXvdsClient)]).Values.Cast<Delegate>().First();
            }

            SimpleIoc.Default.Unregister<IXvdsClient>();
            SimpleIoc.Default.Register(client);
            DropInstances();
        }

        private static void RestoreAppXvdsClient()
        {
            if (appXvdsClient != null)
            {
                SimpleIoc.Default.Unregister<IXvdsClient>();
                SimpleIoc.Default.Register(appXvdsClient);
            }
        }

        /// <summary>
        /// Drops every instance SimpleIoc created, so the next test builds its services and view
        /// models again (the registrations the app made stay).
        /// </summary>
        public static void DropInstances()
        {
            var field = typeof(SimpleIoc).GetField("_instancesRegistry", BindingFlags.NonPublic | BindingFlags.Instance);
            var registry = (IDictionary)field.GetValue(SimpleIoc.Default);
            lock (registry)
            {
                foreach (IDictionary instances in registry.Values.Cast<IDictionary>().ToList())
                {
                    instances.Clear();
                }
            }
        }
    }
}
