/*
 * Provides the device's current location from a cache that is refreshed on demand, plus recently
 * saved search locations from the database. GetCurrentLocationAsync checks location permission,
 * then either awaits a fresh fix when the cache is missing or stale, or returns the cached fix and
 * refreshes in the background. It converts the result to the app's Location type. Platform
 * subclasses supply whether location services are on and how to enable them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Models;
using Serilog;

namespace Express.Services
{
    public abstract class LocationServiceBase : ILocationService
    {
        protected readonly IPermissionsService _permissionService;
        private readonly IDatabaseService _dataService;
        private Xamarin.Essentials.Location _cachedCurrentLocation;
        private readonly TimeSpan _firstTryLocatorTimeout = TimeSpan.FromSeconds(5);
        private readonly TimeSpan _locatorTimeout = TimeSpan.FromSeconds(20);
        protected readonly ILogger _logger;

        public LocationServiceBase(IPermissionsService permissionService, IDatabaseService dataService, ILogger logger)
        {
            _permissionService = permissionService;
            _dataService = dataService;
            _logger = logger;
        }

        public abstract Task<bool> IsEnabledAsync();

        public async Task<bool> IsGrantedAsync()
        {
            return await _permissionService.IsPermissionGranted<Xamarin.Essentials.Permissions.LocationWhenInUse>();
        }

        public abstract Task EnableLocationServicesAsync();

        public async Task<IEnumerable<Location>> GetLatestSavedLocationsAsync(int count = 10)
        {
            return await _dataService.GetRecentSearchLocations(count);
        }

        public async Task<Location> GetCurrentLocationAsync()
        {
            try
            {
                var isGranted = await IsGrantedAsync();
                if (!isGranted)
                {
                    return null;
                }

                if (NeedToGetCurrentLocation())
                {
                    await UpdateCachedLocationAsync();
                }
                else
                {
                    // The background refresh rethrows its errors into a task that is never
                    // awaited, so they are only logged; its result lands in the cache for later
                    // calls.
                    _ = UpdateCachedLocationAsync(); // Fire and forget
                }

                return PrepareLocation(_cachedCurrentLocation);
            }
            catch
            {
                // Any failure, including an awaited refresh error, yields null instead of an
                // exception.
                return null;
            }
        }

        private bool NeedToGetCurrentLocation()
        {
            if (_cachedCurrentLocation == null)
            {
                return true;
            }

            // A fix older than one minute must be awaited. At 90 seconds old, TotalMinutes is 1.5
            // and the refresh blocks, while a 30-second-old fix is returned at once. Exactly one
            // minute still counts as fresh.
            var age = DateTimeOffset.Now.Subtract(_cachedCurrentLocation.Timestamp);

            // Force to update the location if it is more than 1 minute outdated.
            return age.TotalMinutes > 1;
        }

        private Location PrepareLocation(Xamarin.Essentials.Location position)
        {
            if (position == null)
            {
                return null;
            }

            return new Location
            {
                IsCurrentLocation = true,
                Latitude = position.Latitude,
                Longitude = position.Longitude
            };
        }

        private async Task UpdateCachedLocationAsync()
        {
            try
            {
                _logger.Information("Updating cached location");

                var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(Xamarin.Essentials.GeolocationAccuracy.Default, _firstTryLocatorTimeout));

                // In case no location could be retrieved
                if (location == null)
                {
                    // The second try waits up to 20 seconds after the 5-second attempt returned
                    // nothing. If it also returns null, the cache is set to null, so the next call
                    // blocks again.
                    location = await Xamarin.Essentials.Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(Xamarin.Essentials.GeolocationAccuracy.Default, _locatorTimeout));
                }

                _cachedCurrentLocation = location;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error when updating cached location.");
                throw;
            }
        }
    }
}
