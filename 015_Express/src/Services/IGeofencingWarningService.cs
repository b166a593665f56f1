/*
 * Two async checks, each keyed by a timesheet start date, that decide whether to warn about
 * location permissions or location services.
 */
using System;
using System.Threading.Tasks;

namespace Express.Services
{
    public interface IGeofencingWarningService
    {
        Task<bool> ShouldDisplayWarningOnLocationPermissions(DateTime timesheetStartDate);

        Task<bool> ShouldDisplayWarningOnLocationServices(DateTime timesheetStartDate);
    }
}
