// Stand-in for android.location.LocationManager: the device has no location providers turned on unless a test sets them
// (LocationManager.EnabledProviders).
using System.Collections.Generic;

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public System.Collections.Generic.IList<string> GetProviders(bool enabledOnly) => enabledOnly ? new System.Collections.Generic.List<string>(EnabledProviders) : new System.Collections.Generic.List<string> { GpsProvider, NetworkProvider, PassiveProvider };

        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";
        public static readonly HashSet<string> EnabledProviders = new HashSet<string>();
        public bool IsProviderEnabled(string provider) => EnabledProviders.Contains(provider);
    }
}
