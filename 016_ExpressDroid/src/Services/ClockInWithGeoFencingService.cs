/*
 * Decides whether clock-in can go ahead with location tracking. It returns Available only when
 * location permission is granted and location is enabled. Otherwise it asks the geofencing warning
 * service whether a warning is due for the timesheet start date. If one is due, it returns
 * whatever the caller's callback for missing services or missing permission returns; if not, it
 * returns Cancel without calling back.
 */
using Express.Interfaces;
using Express.Services;
using System;
using System.Threading.Tasks;

namespace Express.Droid.Services
{
    class ClockInWithGeoFencingService : IClockInWithGeoFencingService
    {
        private readonly ILocationService _locationService;
        private readonly IGeofencingWarningService _geofencingWarningService;

        public ClockInWithGeoFencingService(ILocationService locationService, IGeofencingWarningService geofencingWarningService)
        {
            _locationService = locationService;
            _geofencingWarningService = geofencingWarningService;
        }

        public async Task<HandleLocationResult> CheckLocationServices(DateTime timesheetStartDate, Func<Task<HandleLocationResult>> actionServices,
            Func<Task<HandleLocationResult>> actionPermissions)
        {
            if (await _locationService.IsGrantedAsync())
			{
				if (await _locationService.IsEnabledAsync())
				{
					return HandleLocationResult.Available;
				}
				else
				{
					if (await _geofencingWarningService.ShouldDisplayWarningOnLocationServices(timesheetStartDate))
					{
						return await actionServices();
					}
					return HandleLocationResult.Cancel;
				}
			}
			else
			{				
				// Missing permission is checked before the enabled state, so a device lacking both
				// only ever reaches the permissions callback.
				if (await _geofencingWarningService.ShouldDisplayWarningOnLocationPermissions(timesheetStartDate))
				{
					return await actionPermissions();
				}
				return HandleLocationResult.Cancel;
			}
		}
	}
}
