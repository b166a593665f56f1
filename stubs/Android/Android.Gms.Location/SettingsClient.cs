// Stand-in for com.google.android.gms.location.SettingsClient: the device's location setting is checked against the
// request - when no location provider is on (LocationManager stand-in), the check fails with a resolvable error.
using System.Linq;
using System.Threading.Tasks;

namespace Android.Gms.Location
{
    public class SettingsClient : Java.Lang.Object
    {
        public Task<LocationSettingsResponse> CheckLocationSettingsAsync(LocationSettingsRequest request)
        {
            if (Android.Locations.LocationManager.EnabledProviders.Any())
                return Task.FromResult(new LocationSettingsResponse());
            return Task.FromException<LocationSettingsResponse>(new Android.Gms.Common.Apis.ResolvableApiException(Android.Gms.Common.Apis.CommonStatusCodes.ResolutionRequired));
        }
    }

    public class LocationSettingsResponse : Java.Lang.Object
    {
    }
}
