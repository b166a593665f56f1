// Stand-in for Xamarin.Essentials.Geolocation: a device; it reports the last known position of an enabled provider of
// the Android stand-in's location manager (ANDROID_LOCATION for a run; null: none found).
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var manager = new Android.Locations.LocationManager();
            var fix = manager.GetProviders(true).Select(manager.GetLastKnownLocation).FirstOrDefault(l => l != null);
            return Task.FromResult(fix == null ? null : new Location(fix.Latitude, fix.Longitude));
        }
    }
}
