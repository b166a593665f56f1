/*
 * Persists user settings in Xamarin.Essentials preferences, each property backed by a fixed key
 * and its own default. The distance unit is stored per user by appending the current user's email
 * or phone to its key, so CurrentUser must be set first or a shared key is used. The calendar id
 * is resolved lazily: the stored value if there is one, otherwise a permission request and a scan
 * of the device calendars. Clearing search history removes two cached requests from the key-value
 * store and deletes the recent search records in the database.
 */
using System.Threading;
using System.Threading.Tasks;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Models;
using Express.Models.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Data;
using Plugin.Calendars.Abstractions;
using Xamarin.Essentials;
using System;
using SearchMode = Express.Models.Shared.SearchMode;

namespace Express.Services
{
    public class SettingsService : ISettingsService, ICancellableDataService
    {
        private readonly ICalendarService _calendarService;
        private readonly IDatabaseContextFactory _databaseContextFactory;
        private readonly Serilog.ILogger _logger;
        private readonly IPermissionsService _permissionsService;
        private readonly IPreferences _preferences;
        private readonly IKeyValueStoreService _keyValueStoreService;

        /// <summary>
        /// Changing any of these key strings orphans values already saved under the old key, so
        /// stored settings would revert to their defaults.
        /// </summary>
        private const string CalendarIdKey = "calendarId_key";
        private const string DistanceUnitIdKey = "distanceUnitId_key";
        private const string RememberLoginEnabledIdKey = "rememberLoginEnabledId_key";
        private const string ReauthenticationEnabledIdKey = "touchIDEnabledId_key";
        private const string DownloadDocsOnWifiOnlyIdKey = "DownloadDocsOnWifiOnlyId_key";
        private const string EnableScreenTipsKey = "EnableScreenTipsId_key";
        private const string ShowMyJobsPullToRefreshTipKey = "ShowMyJobsPullToRefreshTipId_key";
        private const string SearchModeSettingKey = "SearchModeSetting_key";
        private const string DontShowSweepstakePopUpKey = "DontShowSweepstakePopUp_key";
        private const string NextSweepstakeScheduledTimeKey = "NextSweepstakeScheduledTime_key";
        private const string AddedExtraIntervalForSweepstakeFirstRunAfterInstallationKey = "AddedExtraIntervalForSweepstakeFirstRunAfterInstallation_key";
        private const string LastYearMonthDayRunSweepstakeKey = "LastYearMonthDayRunSweepstake_key";
        private const string IsFirstApplicationLaunchAfterInstallationKey = "IsFirstApplicationLaunchAfterInstallation_key";

        public SettingsService(ICalendarService calendarService, IPermissionsService permissionsService, IDatabaseContextFactory databaseContextFactory, Serilog.ILogger logger, IPreferences preferences, IKeyValueStoreService keyValueStoreService)
        {
            _calendarService = calendarService;
            _permissionsService = permissionsService;
            _databaseContextFactory = databaseContextFactory;
            _logger = logger;
            _preferences = preferences;
            _keyValueStoreService = keyValueStoreService;
        }

        /// <summary>
        /// An empty string means no calendar has been chosen yet, and GetCalendarId uses that to
        /// start a lookup.
        /// </summary>
        private string CalendarId
        {
            get => _preferences.Get(CalendarIdKey, string.Empty);
            set => _preferences.Set(CalendarIdKey, value);
        }

        public CancellationToken CancellationToken { get; set; }
        public Action<RunningTask> OperationExecutedCallback { get; set; }

        public bool IsFirstApplicationLaunchAfterInstallation
        {
            get => _preferences.Get(IsFirstApplicationLaunchAfterInstallationKey, false);
            set => _preferences.Set(IsFirstApplicationLaunchAfterInstallationKey, value);
        }

        public bool ShowMyJobsPullToRefreshTip
        {
            get => _preferences.Get(ShowMyJobsPullToRefreshTipKey, true);
            set => _preferences.Set(ShowMyJobsPullToRefreshTipKey, value);
        }

        public UserInfo CurrentUser { get; set; }

        public void SaveUserCalendarId(string userCalendarId)
        {
            CalendarId = userCalendarId;
        }

        /// <summary>
        /// Returns the stored id without prompting when one exists. Otherwise it runs the
        /// permission and calendar scan, which can return an empty string.
        /// </summary>
        public async Task<string> GetCalendarId()
        {
            var currentCalendarId = CalendarId;
            if (!string.IsNullOrEmpty(currentCalendarId))
                return currentCalendarId;

            currentCalendarId = await GetAvailableCalendar();
            return currentCalendarId;
        }

        /// <summary>
        /// Stored as an int under the key plus GetUserKey(), defaulting to Miles. With no
        /// CurrentUser the bare key is used.
        /// </summary>
        public DistanceUnit GetDistanceUnitForUser() => (DistanceUnit)_preferences.Get($"{DistanceUnitIdKey}{GetUserKey()}", (int)DistanceUnit.Miles);

        public void SetDistanceUnitForUser(DistanceUnit value)
        {
            _preferences.Set($"{DistanceUnitIdKey}{GetUserKey()}", (int)value);
        }

        /// <summary>
        /// Checks only the key for the current user, so a unit saved while CurrentUser was null
        /// does not count once a user is set.
        /// </summary>
        public bool IsDistanceUnitForUserSet() => _preferences.ContainsKey($"{DistanceUnitIdKey}{GetUserKey()}");

        public async Task ClearSearchHistory()
        {
            _keyValueStoreService.DeleteValueForKey("CacheValidationServiceJobSearchCachedRequestKey");
            _keyValueStoreService.DeleteValueForKey("CacheValidationServiceOfficeSearchCachedRequestKey");

            // The read-write context is disposed only after all three deletions finish.
            using (var context = _databaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                await context.DatabaseService.DeleteRecentJobSearchCriterias(0);
                await context.DatabaseService.DeleteRecentKeywords(0);
                await context.DatabaseService.DeleteRecentSearchLocations(0);
            }
        }

        public bool RememberLoginEnabled
        {
            get => _preferences.Get(RememberLoginEnabledIdKey, true);
            set => _preferences.Set(RememberLoginEnabledIdKey, value);
        }

        public bool ReauthenticationEnabled
        {
            get => _preferences.Get(ReauthenticationEnabledIdKey, true);
            set => _preferences.Set(ReauthenticationEnabledIdKey, value);
        }

        public bool DownloadDocsOnWifiOnly
        {
            get => _preferences.Get(DownloadDocsOnWifiOnlyIdKey, true);
            set => _preferences.Set(DownloadDocsOnWifiOnlyIdKey, value);
        }

        public bool EnableScreenTips
        {
            get => _preferences.Get(EnableScreenTipsKey, true);
            set => _preferences.Set(EnableScreenTipsKey, value);
        }

        public bool DontShowSweepstakePopUp
        {
            get => _preferences.Get(DontShowSweepstakePopUpKey, false);
            set => _preferences.Set(DontShowSweepstakePopUpKey, value);
        }

        public bool AddedExtraIntervalForSweepstakeFirstRunAfterInstallation
        {
            get => _preferences.Get(AddedExtraIntervalForSweepstakeFirstRunAfterInstallationKey, false);
            set => _preferences.Set(AddedExtraIntervalForSweepstakeFirstRunAfterInstallationKey, value);
        }

        public string NextSweepstakeScheduledTime
        {
            get => _preferences.Get(NextSweepstakeScheduledTimeKey, string.Empty);
            set => _preferences.Set(NextSweepstakeScheduledTimeKey, value);
        }

        public string LastDayMonthYearRunSweepstake
        {
            get => _preferences.Get(LastYearMonthDayRunSweepstakeKey, string.Empty);
            set => _preferences.Set(LastYearMonthDayRunSweepstakeKey, value);
        }

        public SearchMode SearchMode
        {
            // Stored as an int and defaults to Jobs when the key is absent.
            get => (SearchMode)_preferences.Get(SearchModeSettingKey, (int)SearchMode.Jobs);
            set => _preferences.Set(SearchModeSettingKey, (int)value);
        }

        /// <summary>
        /// Writes -1 to the same key MapLastZoomLevel reads, so after a reset the getter returns -1
        /// rather than its 0 default.
        /// </summary>
        public void ResetLastZoomLevels()
        {
            ResetLastJobZoomLevel();
        }

        private void ResetLastJobZoomLevel()
        {
            _preferences.Set("MapLastZoomLevel", -1f);
        }

        public float MapLastZoomLevel
        {
            get => _preferences.Get("MapLastZoomLevel", 0f);
            set => _preferences.Set("MapLastZoomLevel", value);
        }

        /// <summary>
        /// Any failure, including denied permission, is caught and logged, and the method returns
        /// whatever CalendarId holds, which is empty if nothing was ever stored.
        /// </summary>
        private async Task<string> GetAvailableCalendar()
        {
            try
            {
                var hasPermission = await _permissionsService.RequestPermission<Permissions.CalendarRead>();
                // Throwing here sends a denied permission to the catch block, so no calendars are
                // read.
                if (!hasPermission) throw new Exception("No permission for Calendar.");
                var calendars = await _calendarService.GetCalendars();
                // When the service returns null, nothing is stored and the current CalendarId is
                // returned.
                if (calendars != null)
                {
                    // Each editable calendar overwrites CalendarId, so the last editable one wins,
                    // and an error is logged for each calendar that can't edit events. Example:
                    // calendars A (editable), B (not editable) and C (editable) leave C stored,
                    // with one error logged.
                    foreach (Calendar calendar in calendars)
                    {
                        if (calendar.CanEditEvents)
                        {
                            CalendarId = calendar.ExternalID;
                            continue;
                        }

                        _logger.Error("No calendars found.");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(string.Empty, ex);
            }

            return CalendarId;
        }

        private string GetUserKey()
        {
            var userKey = string.Empty;
            if (CurrentUser != null)
            {
                // ?? tests only for null, so an empty email is still used instead of the phone
                // number. With no user the key suffix is empty.
                userKey = CurrentUser.EmailAddress ?? CurrentUser.PhoneNumber;
            }
            return userKey;
        }
    }
}
