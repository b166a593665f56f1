/*
 * Shows one notification's title, body, date and icon, plus a navigation button whose label and
 * visibility depend on the notification type. Prepare stores the notification passed as the
 * navigation parameter. Every binding reads that notification directly, so it must be set before
 * the view binds. The navigate action turns the notification into a payload through the
 * notification factory, then into a deep link, and hands that link to the deep-linking navigation
 * service. Back only closes the screen.
 */
using System;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Services.DataAccess.Repository;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.MobileApi.Dto.Parameters.Notification.Enums;
using MvvmCross.Commands;
using Serilog;
using Splat;
using MvvmCross.Navigation;
using Express.Services.Notifications;
using Express.Services.DeepLink;
using Express.Interfaces.Dialog;

namespace Express.ViewModels
{
    [ScreenName("Message Details")]
    public class MessageDetailsViewModel : BaseViewModel
    {
        private readonly INotificationFactory _notificationFactory;
        private readonly IDeepLinkingNavigationService _deepLinkingNavigationService;
        private readonly IDeepLinkFactory _deepLinkFactory;

        #region Translations

        public string ViewTitle => GetTranslation("MessageDetails");

        /// <summary>
        /// Types without a case fall through to ViewMyJob. For example, ScheduleShift,
        /// UpcomingShift and BenchmarkPerformance show the button (see ShowNavigateButton) with
        /// that default label.
        /// </summary>
        public string NavigateButtonTitle
        {
            get
            {
                switch (_notification.Type)
                {
                    // For example, an InterviewScheduled notification labels the button
                    // ViewJobLocation, while the three profile-related types share
                    // UpdateYourProfile.
                    case NotificationType.InterviewScheduled:
                        return GetTranslation("ViewJobLocation");
                    case NotificationType.IncompleteDetails:
                    case NotificationType.ReviewProfile:
                    case NotificationType.CheckForUpdatesOnProfile:
                        return GetTranslation("UpdateYourProfile");
                    case NotificationType.Shift:
                    case NotificationType.ContinuousShift:
                        return GetTranslation("ViewJobDetails");
                    case NotificationType.TimeSheetReminder:
                        return GetTranslation("SubmitTimecard");
                    case NotificationType.DenyTimeEntry:
                        return GetTranslation("ReviewTimecard");
                    default:
                        return GetTranslation("ViewMyJob");
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null until Prepare receives an INotificationWithPayload; other parameter types leave it
        /// unset.
        /// </summary>
        INotificationWithPayload _notification { get; set; }

        #endregion

        #region Bindings

        public string MessageTitle => _notification.Title;
        public string MessageBody => _notification.Body;

        public string MessageDate
        {
            get
            {
                // A missing creation time shows as an empty string rather than a formatted date.
                return _notification.CreatedAt == null
                    ? string.Empty
                    : TimeHelpers.MonthDayYearDateFormat(_notification.CreatedAt.Value);
            }
        }

        /// <summary>
        /// NotificationTypeHelper picks the icon from the notification type.
        /// </summary>
        public string MessageIcon => NotificationTypeHelper.Icon(_notification.Type);


        /// <summary>
        /// True only for the listed types; any other type, such as RescheduleInterview, hides the
        /// button.
        /// </summary>
        public bool ShowNavigateButton => _notification.Type == NotificationType.InterviewScheduled ||
                                          _notification.Type == NotificationType.IncompleteDetails ||
                                          _notification.Type == NotificationType.Shift ||
                                          _notification.Type == NotificationType.ScheduleShift ||
                                          _notification.Type == NotificationType.UpcomingShift ||
                                          _notification.Type == NotificationType.ContinuousShift ||
                                          _notification.Type == NotificationType.BenchmarkPerformance ||
                                          _notification.Type == NotificationType.TimeSheetReminder ||
                                          _notification.Type == NotificationType.DenyTimeEntry ||
                                          _notification.Type == NotificationType.TimeSheetReminder ||
                                          _notification.Type == NotificationType.ReviewProfile ||
                                          _notification.Type == NotificationType.CheckForUpdatesOnProfile;

        #endregion

        #region Constructors

        public MessageDetailsViewModel(IDataContext dataContext, ILogger logger,
            IAnalyticsService analyticsService, IParameterService parameterService,
            ISettingsService settingsService, IProcessHUDService processHUDService, IMvxNavigationService navigationService, INotificationFactory notificationFactory, IDeepLinkingNavigationService deepLinkingNavigationService, IDeepLinkFactory deepLinkFactory) :
            base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            _notificationFactory = notificationFactory;
            _deepLinkingNavigationService = deepLinkingNavigationService;
            _deepLinkFactory = deepLinkFactory;
            // Both commands are built once here and exposed through get-only properties.
            BackCommand = new MvxCommand(DoBack);
            NavigateCommand = new MvxCommand(Navigate);
        }

        public override void Prepare(object parameters)
        {
            // A parameter of any other type is ignored, and the previously stored notification, if
            // there is one, is kept.
            if (parameters is INotificationWithPayload notification)
            {
                _notification = notification;
            }
        }

        #endregion

        #region Commands

        public ICommand BackCommand { get; }

        void DoBack()
        {
            // Back only closes this screen and returns no result.
            _navigationService.Close(this);
        }

        public ICommand NavigateCommand { get; }

        /// <summary>
        /// Both payload creation and deep-link construction read _notification, so Navigate can
        /// only work after Prepare has stored one.
        /// </summary>
        void Navigate()
        {
            // The payload built from the notification feeds the deep-link factory, and the
            // resulting link is passed to HandleLocalDeepLink.
            var payload = _notificationFactory.CreateNotificationPayload(_notification);
            var deepLink = _deepLinkFactory.CreateDeepLink(payload);
            _deepLinkingNavigationService.HandleLocalDeepLink(deepLink);
        }

        #endregion
    }
}
