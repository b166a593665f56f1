/*
 * Declares a check for a timesheet start date that takes two caller-supplied async callbacks, each
 * yielding a HandleLocationResult.
 */
using System;
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface IClockInWithGeoFencingService
    {
        Task<HandleLocationResult> CheckLocationServices(DateTime timesheetStartDate, Func<Task<HandleLocationResult>> actionServices, Func<Task<HandleLocationResult>> actionPermissions);
    }
}
