/*
 * Forwards screen views and categorized events to the Firebase analytics service. Events are sent
 * as category name, action name and label strings, with enum values turned into their names
 * through ToString.
 */
using System;
using Express.Configuration;
using Express.Interfaces;
using Serilog;

namespace Express.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        private readonly IFirebaseAnalyticsService _firebaseAnalyticsService;
        private IConfigurationService _configurationService;
        private ILogger _logger;

        public AnalyticsService(
            IFirebaseAnalyticsService firebaseAnalyticsService,
            IConfigurationService configurationService,
            ILogger logger)
        {
            _firebaseAnalyticsService = firebaseAnalyticsService;
            _configurationService = configurationService;
            _logger = logger;
        }

        public void Initialize()
        {
            // Initialization failures are logged as a warning and swallowed, so startup continues
            // without analytics.
            try
            {
                _firebaseAnalyticsService.Initialize();
            }
            catch (Exception ex)
            {
                _logger.Warning("Caught exception while trying to initialize AnalyticsService " + ex?.ToString());
            }
        }

        public void TrackScreen(string screenName)
        {
            // Unlike Initialize, the tracking calls are not guarded, so an exception from the
            // Firebase service reaches the caller.
            _firebaseAnalyticsService.TrackScreen(screenName);
        }

        public void TrackRunTimeEvent(AnalyticsConstants.RunTimeAction action, string label = null, int durationInSeconds = 0)
        {
            // The label defaults to the action's name, so TrackRunTimeEvent(action) sends that
            // name twice, once as action and once as label.
            _firebaseAnalyticsService.TrackEvent(AnalyticsConstants.Category.RunTime.ToString(), action.ToString(), label ?? action.ToString(), durationInSeconds);
        }

        public void TrackUserFlow(AnalyticsConstants.UserFlowAction action, string label = null, int durationInSeconds = 0)
        {
            _firebaseAnalyticsService.TrackEvent(AnalyticsConstants.Category.UserFlow.ToString(), action.ToString(), label ?? action.ToString(), durationInSeconds);
        }

        public void TrackPermission(AnalyticsConstants.PermissionType permissionType, AnalyticsConstants.PermissionResult result)
        {
            // Here the permission type fills the action slot and the result fills the label, and
            // no duration is passed.
            _firebaseAnalyticsService.TrackEvent(AnalyticsConstants.Category.Permission.ToString(), permissionType.ToString(), result.ToString());
        }
    }
}
