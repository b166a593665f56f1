// Stand-in for Xamarin.Essentials.Geolocation: a device; it reports EssentialsHost.Location (null: none found).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            return Task.FromResult(EssentialsHost.Location);
        }
    }
}
