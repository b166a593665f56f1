/*
 * Declares analytics setup and tracking whose event kinds come from AnalyticsConstants enums;
 * label defaults to null and duration to 0 seconds, so callers may pass only the action.
 */
using Express.Configuration;

namespace Express.Interfaces
{
    public interface IAnalyticsService
    {
        void Initialize();

        void TrackScreen(string screenName);

        void TrackRunTimeEvent(AnalyticsConstants.RunTimeAction action, string label = null, int durationInSeconds = 0);

        void TrackUserFlow(AnalyticsConstants.UserFlowAction action, string label = null, int durationInSeconds = 0);

        void TrackPermission(AnalyticsConstants.PermissionType permissionType, AnalyticsConstants.PermissionResult result);
    }
}
