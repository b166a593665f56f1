// Stand-in machinery: what Context.GetSystemService hands out (plain stand-ins; devices report nothing found).
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public static class SystemServices
    {
        /// <summary>Factories by service name; other stand-in files add theirs (e.g. Register(Context.NfcService, …)).</summary>
        public static readonly Dictionary<string, Func<Context, object>> Factories = new Dictionary<string, Func<Context, object>>();
        static readonly Dictionary<string, object> instances = new Dictionary<string, object>();

        static SystemServices()
        {
            Factories[Context.LayoutInflaterService] = c => Android.Views.LayoutInflater.From(c);
            Factories[Context.PowerService] = c => new Android.OS.PowerManager();
            Factories[Context.InputMethodService] = c => new Android.Views.InputMethods.InputMethodManager();
            Factories[Context.ConnectivityService] = c => new Android.Net.ConnectivityManager();
            Factories[Context.ActivityService] = c => new Android.App.ActivityManager();
            Factories[Context.NotificationService] = c => new Android.App.NotificationManager();
            Factories[Context.BluetoothService] = c => new Android.Bluetooth.BluetoothManager();
            Factories[Context.LocationService] = c => new Android.Locations.LocationManager();
        }

        public static object Get(Context context, string name)
        {
            if (name == Context.LayoutInflaterService) return Android.Views.LayoutInflater.From(context);
            lock (instances)
            {
                if (instances.TryGetValue(name, out var s)) return s;
                if (!Factories.TryGetValue(name, out var f)) return null;
                return instances[name] = f(context);
            }
        }

        /// <summary>Lets a test hand in a device/service object.</summary>
        public static void Set(string name, object service) { lock (instances) instances[name] = service; }
        public static void Clear() { lock (instances) instances.Clear(); }
    }
}
