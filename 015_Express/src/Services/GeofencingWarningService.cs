/*
 * Decides whether to warn the current user about location permissions or location services, at
 * most once per timesheet period. Each kind of warning has its own per-user key in the key-value
 * store. That key holds the start of the period in which the user was last warned. ShouldAsk
 * compares it with the current period start and records the new start whenever it answers true.
 */
using System;
using System.Threading.Tasks;
using Express.Interfaces;

namespace Express.Services
{
    public class GeofencingWarningService : IGeofencingWarningService
    {
        private readonly IKeyValueStoreService _keyValueStoreService;
        private readonly IAccountService _accountService;

        public GeofencingWarningService(
            IKeyValueStoreService keyValueStoreService, IAccountService accountService)
        {
            _keyValueStoreService = keyValueStoreService;
            _accountService = accountService;
        }

        public async Task<bool> ShouldDisplayWarningOnLocationPermissions(DateTime timesheetStartDate)
        {
            var user = await _accountService.GetCurrentAccount();
            // The user is identified by email address, or by phone number when no email is set. If
            // both are null, the key ends at the dot and is shared by all such users.
            string username = user.EmailAddress ?? user?.PhoneNumber;
            var key = GetDateLocationPermissionsAskedKey(username);

            return ShouldAsk(timesheetStartDate, key);
        }

        public async Task<bool> ShouldDisplayWarningOnLocationServices(DateTime timesheetStartDate)
        {
            var user = await _accountService.GetCurrentAccount();
            string username = user.EmailAddress ?? user?.PhoneNumber;
            var key = GetDateEnableLocationServicesAskedKey(username);

            return ShouldAsk(timesheetStartDate, key);
        }

        private static string GetDateLocationPermissionsAskedKey(string userIdentifier) => $"DateLocationPermissionsAsked.{userIdentifier}";

        private static string GetDateEnableLocationServicesAskedKey(string userIdentifier) => $"DateEnableLocationServicesAsked.{userIdentifier}";

        private bool ShouldAsk(DateTime timesheetStartDate, string key)
        {
            // Example: a stored start S with a current start S gives false, while a later period
            // start T > S stores T and gives true. A missing or unparsable value also stores the
            // start and gives true.
            if (_keyValueStoreService.TryGetValueForKey(key, out string dateString) && DateTime.TryParse(dateString, out var askedDate))
            {
                // check if it was asked for this time sheet period
                var isSameTimesheetPeriod = askedDate >= timesheetStartDate;
                if (!isSameTimesheetPeriod)
                {
                    _keyValueStoreService.SetValueForKey(key, timesheetStartDate.ToString());
                    return true;
                }

                return false;
            }
            else
            {
                _keyValueStoreService.SetValueForKey(key, timesheetStartDate.ToString());
                return true;
            }
        }
    }
}
