// Stand-in for android.location.LocationManager: the device has no location providers turned on and no last known
// position unless a test sets them (EnabledProviders, LastKnownLocations) or a run gives the GPS a fix with
// ANDROID_LOCATION=<latitude>,<longitude> (the gps provider on, with that position).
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
        public static readonly Dictionary<string, Location> LastKnownLocations = FromEnvironment();
        public Location GetLastKnownLocation(string provider) => IsProviderEnabled(provider) && LastKnownLocations.TryGetValue(provider, out var l) ? l : null;

        static Dictionary<string, Location> FromEnvironment()
        {
            var fixes = new Dictionary<string, Location>();
            var parts = System.Environment.GetEnvironmentVariable("ANDROID_LOCATION")?.Split(',');
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            if (parts?.Length == 2 && double.TryParse(parts[0], System.Globalization.NumberStyles.Float, invariant, out var lat) && double.TryParse(parts[1], System.Globalization.NumberStyles.Float, invariant, out var lng))
            {
                EnabledProviders.Add(GpsProvider);
                fixes[GpsProvider] = new Location(GpsProvider) { Latitude = lat, Longitude = lng };
            }
            return fixes;
        }
    }
}
