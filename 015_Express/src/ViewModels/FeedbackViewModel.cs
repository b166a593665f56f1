/*
 * Shows a feedback form for a notification. Prepare takes the notification's body and id and, if
 * its payload already holds a rating, fills in the thumbs choice and comment and makes the form
 * read-only. Choosing thumbs up or down enables submitting, and the comment length is shown
 * against 140. Submitting sends the rating and comment to the messages service under the
 * notification's id while a spinner shows. It then makes the form read-only on success or a cached
 * response, or shows an error dialog carrying Instabug error data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models.Notifications;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.Core.Services.Data;
using Express.Services.Dialog;
using Express.Services.Dialog.Parameters;
using Express.Services.Notifications;
using MvvmCross.Navigation;
using Serilog;
using MvvmCross.Commands;

namespace Express.ViewModels
{
    [ScreenName("Feedback Screen")]
    public class FeedbackViewModel : BaseViewModel
    {
        private readonly INotificationFactory _notificationFactory;
        /// <summary>
        /// Used as the denominator in NumberOfCharactersText; this view model itself does not
        /// shorten comments to it.
        /// </summary>
        public const int MaximumCommentLength = 140;
        private string _messageText;
        private bool _isReadOnly;
        private string _experienceComment;

        public FeedbackViewModel(IDataContext dataContext,
            ILogger logger, IAnalyticsService trackerService, ISettingsService settingsService, IParameterService parametersService,
            IProcessHUDService processHUDService, IMvxNavigationService navigationService, INotificationFactory notificationFactory)
            : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
            _notificationFactory = notificationFactory;

            BackCommand = new MvxCommand(DoBack);
            ClickThumbsUp = new MvxCommand(SetThumbsUp);
            ClickThumbsDown = new MvxCommand(SetThumbsDown);
            SubmitCommand = new MvxCommand(async () => await SubmitChanges());
        }

        private async Task SubmitChanges()
        {
            // Liked comes from ThumbsUpFlag alone, so thumbs down is sent as false.
            var payload = new EndOfFirstDayPayload {Liked = ThumbsUpFlag, FeedbackMessage = ExperienceComment};
            var processHudId =
                ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(nameof(BaseResources.PleaseWait))));
            var result = await DataContext.MessagesService.SendFeedback(MessageId, payload);
            // The spinner is hidden before either result dialog appears.
            ProcessHUDService.HideDialog(processHudId);
            // A cached response counts as success and makes the form read-only as well.
            if (result.Succeed || result.Type == ResponseType.Cached)
            {
                IsReadOnly = true;
                await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation(nameof(BaseResources.OK))));
            }
            else
            {
                var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), result.Error);
                var processHudDialogData = new AsyncErrorDialogParametersBuilder()
                    .AddError(result.Error)
                    .AddInstabugErrorData(instabugErrorData);
                await ProcessHUDService.ShowDialogAsync(processHudDialogData.Build());
            }
        }

        private void SetThumbsDown()
        {
            // The two flags are always set as a pair so that only one is true; they are
            // auto-properties, so the notifications must be raised explicitly.
            ThumbsUpFlag = false;
            ThumbsDownFlag = true;
            RaisePropertyChanged(() => ThumbsUpFlag);
            RaisePropertyChanged(() => ThumbsDownFlag);
            RaisePropertyChanged(() => SubmitEnabled);
        }

        private void SetThumbsUp()
        {
            ThumbsUpFlag = true;
            ThumbsDownFlag = false;
            RaisePropertyChanged(() => ThumbsUpFlag);
            RaisePropertyChanged(() => ThumbsDownFlag);
            RaisePropertyChanged(() => SubmitEnabled);
        }

        public ICommand ClickThumbsUp { get; }
        public ICommand ClickThumbsDown { get; }
        public ICommand SubmitCommand { get; }

        public ICommand BackCommand { get; }

        public string ViewTitle => GetTranslation(nameof(BaseResources.Feedback));
        public string ViewHeader => GetTranslation(nameof(BaseResources.JobFeedback));

        public string TellUsMoreText => GetTranslation(nameof(BaseResources.TellUsMore));
        public string SubmitButtonTitle => GetTranslation(nameof(BaseResources.SubmitFeedback));
        public string ReadOnlyText => GetTranslation(nameof(BaseResources.FeedbackHasBeenSubmittedYouAreViewingAReadOnlyVersion));
        /// <summary>
        /// Example: a 37-character comment gives "37 / 140"; a null comment gives "0 / 140".
        /// </summary>
        public string NumberOfCharactersText => $"{_experienceComment?.Length ?? 0:D} / {MaximumCommentLength:D}";

        /// <summary>
        /// Stays 0 unless Prepare receives a notification with a payload, and is sent as the
        /// message id on submit.
        /// </summary>
        private int MessageId { get; set; }
        public string MessageText
        {
            // Falls back to the translated congratulations text until a body is set.
            get => _messageText ?? GetTranslation(nameof(BaseResources.CongratulationsFirst));

            set
            {
                _messageText = value;
                RaisePropertyChanged(() => MessageText);
            }
        }

        public bool IsReadOnly
        {
            get => _isReadOnly;

            set
            {
                _isReadOnly = value;
                RaisePropertyChanged(() => IsReadOnly);
                RaisePropertyChanged(() => IsEditable);
            }
        }

        public bool IsEditable => !IsReadOnly;
        public bool ThumbsUpFlag { get; set; }
        public bool ThumbsDownFlag { get; set; }
        public bool SubmitEnabled => ThumbsUpFlag || ThumbsDownFlag;

        public string ExperienceComment
        {
            get => _experienceComment;
            set
            {
                _experienceComment = value;
                // Raises only the counter, which derives from this value.
                RaisePropertyChanged(() => NumberOfCharactersText);
            }
        }

        /// <summary>
        /// Parameters of any other type leave the defaults. A negative MessageId stops after
        /// copying the body and id, leaving the form editable and empty, and a payload whose Liked
        /// is null also stays editable.
        /// </summary>
        public override void Prepare(object parameters)
        {
            if (parameters is INotificationWithPayload notificationWithPayload)
            {
                MessageText = notificationWithPayload.Body;
                MessageId = notificationWithPayload.MessageId;

                if (MessageId < 0)
                {
                    return;
                }

                var payload = _notificationFactory.CreateNotificationPayload<EndOfFirstDayPayload>(notificationWithPayload);

                if (payload != null)
                {
                    if (payload.Liked != null)
                    {
                        // Any stored rating marks the form as already answered, so the prefilled
                        // choice is shown locked.
                        IsReadOnly = true;

                        if (payload.Liked == true)
                        {
                            SetThumbsUp();
                        }
                        else
                        {
                            SetThumbsDown();
                        }

                        if (payload.FeedbackMessage != null)
                        {
                            ExperienceComment = payload.FeedbackMessage;
                        }
                    }
                }
            }
        }

        private void DoBack()
        {
            // The close is started without awaiting it.
            _navigationService.Close(this);
        }
    }
}
