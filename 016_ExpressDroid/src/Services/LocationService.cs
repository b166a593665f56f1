/*
 * Android side of LocationServiceBase. IsEnabledAsync reports location as usable only when
 * when-in-use permission is granted and at least one location provider, other than the ignored
 * ones, is switched on. EnableLocationServicesAsync first requests permission if it is missing. It
 * then asks the Google Play services settings client whether the device meets a high-accuracy
 * location request. When the device does not and the problem can be fixed, it shows the system's
 * resolution dialog on the current activity.
 */
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Express.Interfaces;
using Express.Services;
using Plugin.CurrentActivity;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Express.Droid.Services
{
    public class LocationService : LocationServiceBase
    {
        #region Fields

        /// <summary>
        /// Request code passed with the resolution dialog; the dialog's result comes back to the
        /// current activity tagged with this value.
        /// </summary>
        private const int REQUEST_CHECK_SETTINGS = 0x1;
        private readonly LocationManager _locationManager;

        #endregion Fields

        #region Properties

        private string[] Providers
        {
            get
            {
                // Passing false lists every provider, enabled or not, so each one's enabled state
                // is checked separately in IsEnabledAsync.
                return _locationManager
                        .GetProviders(false)
                        .ToArray();
            }
        }

        private string[] IgnoredProviders
        {
            // Providers in this list never count as evidence that location is on.
            get { return new[] { "passive", "local_database" }; }
        }

        #endregion Properties

        #region Constructors

        public LocationService(IPermissionsService permissionService, IDatabaseService dataService, ILogger logger) : base(permissionService, dataService, logger)
        {            
            _locationManager = (LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService);            
        }

        #endregion Constructors

        #region Public methods

        public async override Task<bool> IsEnabledAsync()
        {            
            // The && short-circuits, so providers are only queried once permission is granted.
            // Example: gps off, network on gives true; only passive on gives false.
            return (await _permissionService.IsPermissionGranted<Xamarin.Essentials.Permissions.LocationWhenInUse>()) && Providers.Any(p =>
            {
                if (IgnoredProviders.Contains(p)) return false;

                return _locationManager.IsProviderEnabled(p);
            });
        }

        public async override Task EnableLocationServicesAsync()
        {
            if (!await _permissionService.IsPermissionGranted<Xamarin.Essentials.Permissions.LocationWhenInUse>())
            {
                // If the user refuses, the method returns without checking settings or logging.
                bool cancel = !await _permissionService.RequestPermission<Xamarin.Essentials.Permissions.LocationWhenInUse>();

                if (cancel)
                    return;
            }

            // Logged whether permission was just granted or already held.
            _logger.Information("Location has been just permitted by user.");

            try
            {
                var locationRequest = Android.Gms.Location.LocationRequest.Create();

                locationRequest.SetPriority(Android.Gms.Location.LocationRequest.PriorityHighAccuracy);
                // Intervals are in milliseconds: 10 seconds preferred, 2 seconds fastest.
                locationRequest.SetInterval(10 * 1000);
                locationRequest.SetFastestInterval(2 * 1000);
                var locationSettingsRequestBuilder = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest);

                var task = LocationServices.GetSettingsClient(CrossCurrentActivity.Current.Activity).CheckLocationSettingsAsync(locationSettingsRequestBuilder.Build());

                // Awaiting the task throws ApiException when the current settings do not satisfy
                // the request.
                await task;
            }
            catch (ApiException e)
            {
                // Only the ResolutionRequired status can be resolved with a dialog. Any other
                // ApiException is rethrown to the caller, because the sibling catch below does not
                // catch exceptions thrown from inside this catch.
                if (e.StatusCode == CommonStatusCodes.ResolutionRequired)
                {
                    ((ResolvableApiException)e).StartResolutionForResult(CrossCurrentActivity.Current.Activity, REQUEST_CHECK_SETTINGS);
                }
                else
                    throw;
            }
            catch (Exception ex)
            {
                // Every other failure is only logged; the caller sees the method complete
                // normally.
                _logger.Error("LocationService - Failed to enable location services: " + ex);
            }
        }
        #endregion Public methods
    }
}
