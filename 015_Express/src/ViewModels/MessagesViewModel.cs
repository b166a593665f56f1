/*
 * Loads the user's notifications through the messages service, in cached or live mode, and wraps
 * each one as a NotificationViewModel for the list. Assigning the Notifications property recounts
 * New items and publishes that count as the Messages tab badge, so every reload, clear or
 * construction also updates the badge. Showing an item's details first marks a New item as read
 * and reloads from cache. It then opens a feedback screen, interview details or the generic
 * message details, depending on type. A RefreshMessagesMessage triggers a live fetch, and deleting
 * an item reloads afterwards. Service failures go through HandleUnhandledServiceException or an
 * error dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.DataAccess.Repository;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Serilog;
using Express.Messages;
using Express.MobileApi.Dto.Parameters.Notification.Enums;
using Express.Models;
using Express.Resources;
using Express.Configuration;
using Splat;
using MvvmCross.Navigation;
using Express.Interfaces.Dialog;
using Express.Services.Dialog.Parameters;

namespace Express.ViewModels
{
    [ScreenName("Messages Screen")]
    public class MessagesViewModel : BaseViewModel
    {
        private readonly MvvmCross.Plugin.Messenger.MvxSubscriptionToken _refreshMessagesToken;
        IEnumerable<NotificationViewModel> _notifications;
        int _newNotifications;

        public MessagesViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService analyticsService,
            IParameterService parameterService, ISettingsService settingsService, IProcessHUDService processHUDService, IMvxNavigationService navigationService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            // Assigning through the setter already publishes a zero badge count before any data is
            // loaded.
            Notifications = new ObservableCollection<NotificationViewModel>();

            _refreshMessagesToken = MessengerService.SubscribeOnMainThread<RefreshMessagesMessage>(message =>
            {
                // The fetch is started without being awaited, so the handler returns before the
                // data arrives.
                FetchData(liveData: true);
            }
            );
        }

        public override async Task UpdateData(bool live = false)
        {
            await base.UpdateData(live);
            // FetchData also sets and clears the refreshing flag itself; this outer pair leaves
            // the flag false once the whole update has finished.
            PullToRefreshingFlag = true;
            await FetchData(live);
            PullToRefreshingFlag = false;
        }

        public async Task GetCachedData()
        {
            await FetchData(false);
        }

        public async Task RefreshData()
        {
            await FetchData(true);
        }

        #region Commands

        public ICommand ShowDetailsCommand => new MvxAsyncCommand<NotificationViewModel>(ShowDetails);

        async Task ShowDetails(NotificationViewModel notification)
        {
            try
            {
                // Marking as read comes first. It reloads the cached list, so Notifications is
                // replaced before the next screen opens.
                if (notification.NotificationResponse.Status == NotificationStatus.New)
                {
                    await MarkNotificationAsRead(notification);
                }

                switch (notification.NotificationResponse.Type)
                {
                    // RescheduleInterview opens FeedbackViewModel, and FeedbackInterview opens
                    // interview details for the main office. Every other type goes to
                    // MessageDetailsViewModel with the notification itself as the parameter.
                    case NotificationType.RescheduleInterview:
                        {
                            await ShowFirstDayFeedback(notification.NotificationResponse);
                            break;
                        }
                    case NotificationType.FeedbackInterview:
                        {
                            await ShowInterviewDetails();
                            break;
                        }
                    default:
                        await ShowViewModelWithCustomParameters<MessageDetailsViewModel>(notification.NotificationResponse);
                        break;
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        async Task ShowFirstDayFeedback(INotificationWithPayload notificationWithPayload)
        {
            await ShowViewModelWithCustomParameters<FeedbackViewModel>(notificationWithPayload);
        }

        async Task MarkNotificationAsRead(NotificationViewModel notification)
        {
            try
            {
                await DataContext.MessagesService.MarkNotificationAsRead(notification.NotificationResponse.MessageId);
                await FetchData(false);
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        public async Task ShowInterviewDetails(int? officeId = null, bool canScheduleInterview = true)
        {
            // The spinner's id is kept so that exactly this dialog is hidden once the office
            // request returns.
            var id = ProcessHUDService
                .ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
            Response<MobileApi.Dto.Interfaces.Office.IOffice> response;
            // With an officeId, that office is requested; with null, the main office is requested
            // instead.
            if (officeId.HasValue)
                response = await DataContext.OfficesService.GetOffice(officeId.Value);
            else
                response = await DataContext.OfficesService.GetMainOffice();
            ProcessHUDService.HideDialog(id);


            // When the office response has no value, the spinner is already hidden and no screen
            // is opened.
            if (response.Value != null)
                await ShowViewModelWithCustomParameters<InterviewDetailsViewModel>(new InterviewDetailsParameters
                {
                    Office = response.Value,
                    CanScheduleInterview = canScheduleInterview
                });
        }

        #endregion

        #region Bindings

        public string ViewTitle => GetTranslation("Notifications");

        public string NoDataTitle => GetTranslation("NoMessages");

        /// <summary>
        /// True when the collection holds at least one notification; evaluating it enumerates
        /// Notifications.
        /// </summary>
        public new bool NoDataVisible => Notifications.Any();

        public bool SwipeToDeleteEnabled => true;

        public IEnumerable<NotificationViewModel> Notifications
        {
            get => _notifications;
            set
            {
                // Count below throws on null, so every assignment in this class passes a sequence,
                // possibly an empty one. For example, three items with two of them New set the
                // count and the badge to 2.
                _notifications = value;
                // count notifications with status New to display badge count
                NewNotificationsCount = _notifications
                    .Count(n => n.NotificationResponse.Status == NotificationStatus.New);

                // set badge count to tab bar item
                MessengerService
                    .Publish(new TabBarBadgeMessage(this, TabBarSectionMessage.TabBarSections.Messages, 
                        NewNotificationsCount));
                RaisePropertyChanged(() => Notifications);
                RaisePropertyChanged(() => NoDataVisible);
            }
        }

        public int NewNotificationsCount
        {
            get => _newNotifications;
            set => SetProperty(ref _newNotifications, value);
        }

        #endregion

        async Task FetchData(bool liveData)
        {
            PullToRefreshingFlag = true;
            try
            {
                var response = await DataContext.MessagesService
                    .GetNotifications(liveData ? CachedRequestMode.Live : CachedRequestMode.Cached);
                // A null value is treated as failure: the response's error goes into an error
                // dialog together with Instabug error data for this screen.
                if (response.Value != null)
                {
                    // Select is deferred, so each enumeration of Notifications (the New count,
                    // NoDataVisible, the view) builds fresh NotificationViewModel wrappers over
                    // the same responses.
                    Notifications = response.Value.Select(n => new NotificationViewModel { NotificationResponse = n });
                }
                else
                {
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

                    var errorDialog = new AsyncErrorDialogParametersBuilder()
                        .AddError(response.Error)
                        .AddInstabugErrorData(instabugErrorData);

                    await ProcessHUDService
                        .ShowDialogAsync(errorDialog.Build());
                }
                // Reset on the non-throwing path; after an exception the catch below resets the
                // refreshing flag.
                PullToRefreshingFlag = false;
            }
            catch (Exception e)
            {
                PullToRefreshingFlag = false;
                await HandleUnhandledServiceException(e);
            }
        }

        public override void ClearViewModelData()
        {
            base.ClearViewModelData();
            // Replacing the collection through the setter also resets the tab badge to zero.
            Notifications = new ObservableCollection<NotificationViewModel>();
            RaisePropertyChanged(() => Notifications);
            RaisePropertyChanged(() => NoDataVisible);
        }

        public async Task RemoveMessage(NotificationViewModel notification)
        {
            // One spinner covers the delete call, and it is hidden on both the success and the
            // failure path.
            var id = ProcessHUDService
                .ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            try
            {
                await DataContext.MessagesService.DeleteNotification(notification.NotificationResponse.MessageId);
                ProcessHUDService.HideDialog(id);
            }
            catch (Exception e)
            {
                ProcessHUDService.HideDialog(id);
                await HandleUnhandledServiceException(e);
            }

            // The list is reloaded in cached mode whether or not the delete succeeded.
            await UpdateData();
        }
    }

    /// <summary>
    /// Wraps one notification response for a list cell and derives display strings and a colour
    /// from it. Every derived property reads the response directly, so it must be set first.
    /// </summary>
    public class NotificationViewModel : MvxViewModel
    {
        INotificationWithPayload _notificationResponse;

        public INotificationWithPayload NotificationResponse
        {
            get => _notificationResponse;
            set
            {
                _notificationResponse = value;
                // All derived properties depend on the response, so replacing it notifies the view
                // of every property at once.
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Dates and times are converted to local time. A missing CreatedAt makes both null, and
        /// DateAndTime then shows only the separator.
        /// </summary>
        public string Date => _notificationResponse.CreatedAt?.ToLocalTime().WeekdayMonthDdYyyyFormat();
        public string Time => _notificationResponse.CreatedAt?.ToLocalTime().HhMmAmPmFormat();

        public string StatusText => GetNotificationStatusText();

        string GetNotificationStatusText()
        {
            switch (_notificationResponse.Status)
            {
                case NotificationStatus.New:
                    return General.New;
                case NotificationStatus.Viewed:
                    return General.Viewed;
                case NotificationStatus.Submitted:
                    return General.Submitted;
                default:
                    return General.Unknown;
            }
        }

        public SplatColor StatusTextColor => GetNotificationStatusColor();

        /// <summary>
        /// New and any unrecognised status show red; Viewed and Submitted show grey.
        /// </summary>
        SplatColor GetNotificationStatusColor()
        {
            switch (_notificationResponse.Status)
            {
                case NotificationStatus.New:
                    return ExpressColor.StatusRed();
                case NotificationStatus.Viewed:
                case NotificationStatus.Submitted:
                    return ExpressColor.StatusGrey();
                default:
                    return ExpressColor.StatusRed();
            }
        }

        /// <summary>
        /// Title and body pass through RemoveHtmlTags; the title is then wrapped in strong tags and
        /// a line break is appended.
        /// </summary>
        public string Message => $"<strong>{TextHelper.RemoveHtmlTags(_notificationResponse.Title)}</strong> " +
                                 $"{TextHelper.RemoveHtmlTags(_notificationResponse.Body)}<br />";

        public string Icon => NotificationTypeHelper.Icon(_notificationResponse.Type);

        public string DateAndTime =>  $"{Date} | {Time}";
    }
}
