using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using galratro.domain;

namespace galratro.application
{
    public abstract partial class AppCore
    {
        private const string CFG_LAST_OPEN_DAY = "LAST_OPEN_DAY";

        /// <summary>
        /// The related user whose readings are being looked at, or null while the signed-in user's
        /// own readings are shown. Readings of other users are cached under this user's guid.
        /// </summary>
        public User CurrentRelatedUser { get; set; }

        /// <summary>
        /// Set once the app has been opened in this run.
        /// </summary>
        public bool IsAppOpened { get; set; }

        /// <summary>
        /// True when SetToday has not yet been called on the current local day.
        /// </summary>
        public bool IsNextDay()
        {
            return timeConfig(CFG_LAST_OPEN_DAY).Date < DateTime.Now.Date;
        }

        public void SetToday()
        {
            timeConfig(CFG_LAST_OPEN_DAY, DateTime.Now);
        }

        /// <summary>
        /// Awaitable form of _syncOverview.
        /// </summary>
        private Task _syncOverviewByAwait(string token, User user)
        {
            return Task.Run(() => _syncOverview(token, user));
        }

        /// <summary>
        /// Keeps one reading of another user, as the server sent it, in the local cache.
        /// </summary>
        private void setMeasureValueFromService<T>(T value)
        {
            string ownerGuid = CurrentRelatedUser != null ? CurrentRelatedUser.Guid : CurrentUser.Guid;
            localService.setMeasureValueCache(ownerGuid, value as MeasureValue);
        }

        /// <summary>
        /// The readings whose time falls between start and end (both included).
        /// </summary>
        private IList<T> AppValueFilter<T>(IList<T> values, DateTime start, DateTime end)
        {
            return values.Where(v => (v as MeasureValue).date_time >= start && (v as MeasureValue).date_time <= end).ToList();
        }
    }
}
