/*
 * Stores user and app preferences as settable properties, plus methods for values that need async
 * lookup, an explicit reset or a check that they were set. The distance unit uses a getter, a
 * setter and a presence check instead of a property.
 */
using Express.Models;
using Express.Models.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface ISettingsService
    {
        UserInfo CurrentUser { get; set; }

        bool IsFirstApplicationLaunchAfterInstallation { get; set; }

        bool AddedExtraIntervalForSweepstakeFirstRunAfterInstallation { get; set; }

        bool RememberLoginEnabled { get; set; }

        bool ReauthenticationEnabled { get; set; }

        bool DownloadDocsOnWifiOnly { get; set; }

        bool EnableScreenTips { get; set; }

        bool DontShowSweepstakePopUp { get; set; }

        /// <summary>
        /// The sweepstake time and run day are strings, so callers do any parsing of them.
        /// </summary>
        string NextSweepstakeScheduledTime { get; set; }

        string LastDayMonthYearRunSweepstake { get; set; }

        SearchMode SearchMode { get; set; }

        void ResetLastZoomLevels();

        float MapLastZoomLevel { get; set; }

        bool ShowMyJobsPullToRefreshTip { get; set; }

        /// <summary>
        /// The calendar id is read asynchronously but saved synchronously.
        /// </summary>
        Task<string> GetCalendarId();

        void SaveUserCalendarId(string userCalendarId);

        DistanceUnit GetDistanceUnitForUser();

        void SetDistanceUnitForUser(DistanceUnit value);

        /// <summary>
        /// Lets callers tell an explicitly stored distance unit apart from whatever
        /// GetDistanceUnitForUser returns when none has been set.
        /// </summary>
        bool IsDistanceUnitForUserSet();

        Task ClearSearchHistory();
    }
}
