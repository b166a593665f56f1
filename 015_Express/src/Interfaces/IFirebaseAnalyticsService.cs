/*
 * Declares analytics setup and tracking: Initialize takes either six configuration strings or
 * none, and screens and events are sent asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface IFirebaseAnalyticsService
    {
        void Initialize(
            string apiKey,
            string GCMSenderId,
            string projectId,
            string storageBucket,
            string googleAppId,
            string databaseUrl);

        void Initialize();

        Task TrackScreen(string screenName);

        /// <summary>
        /// TrackEvent and DispatchWithEvent share one signature; custom dimensions map uint indexes
        /// to string values, and label, value and dimensions may all be omitted.
        /// </summary>
        Task TrackEvent(
            string category,
            string action,
            string label = null,
            int value = 0,
            Dictionary<uint, string> customDimensions = null);

        Task DispatchWithEvent(
            string category,
            string action,
            string label = null,
            int value = 0,
            Dictionary<uint, string> customDimensions = null);
    }
}
