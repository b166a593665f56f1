/*
 * Shows a confirmation message with up to three actions: build a profile, done, or return to job
 * listings. Prepare reads the texts and flags from ConfirmationViewParameters, and the
 * job-application subtype also turns on the job-listings and profile buttons. Each action sets
 * AnyButtonTapped and closes with ConfirmationViewRequestCode and a matching
 * ConfirmationViewResult. When AutoClose is set, OnActivated waits TimeDelay seconds and then runs
 * the Done command, but only if no button was tapped in the meantime.
 */
namespace Express.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Express.CustomAttributes;
    using Express.Core.Services.Data;
    using Express.Helpers;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using Serilog;
    using Express.Services;
    [ScreenName("Confirmation Screen")]
    public class ConfirmationViewModel : BaseViewModel
    {
        // Globals
        public static readonly double TimeDelay = 3;

        private bool _buildYourProfileButtonEnabled;
        private string _returnToJobListingsText = string.Empty;

        public ConfirmationViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            GoProfileBuildCommand = new MvxCommand(DoGoProfileBuild);
            GoDoneCommand = new MvxCommand(DoDone);
            GoToJobListingsCommand = new MvxCommand(DoJobListings);

            // Starts false; every button handler sets it, and OnActivated reads it after the
            // delay.
            AnyButtonTapped = false;
        }

        public override void Prepare(object parameters)
        {
            base.Prepare(parameters);

            // Parameters of any other type, or null, leave every text and flag at its default.
            if (!(parameters is ConfirmationViewParameters viewParams))
            {
                return;
            }

            ConfirmationText = viewParams.ConfirmationText;
            ConfirmationSubtitleText = viewParams.ConfirmationSubtitleText;
            DoneButtonEnabled = viewParams.DoneButtonEnabled;
            AutoClose = viewParams.AutoClose;

            // With the plain parameter type, the job-listings and build-profile buttons stay
            // disabled.
            if (parameters is ConfirmationApplicationViewParameters jobApplicationViewParameters)
            {
                ReturnToJobListButtonEnabled = jobApplicationViewParameters.ReturnToJobListButtonEnabled;
                ReturnToJobListingsText = jobApplicationViewParameters.ReturnToJobListingsText;
                BuildYourProfileButtonEnabled = jobApplicationViewParameters.BuildYourProfileEnabled;
            }
        }

        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            // Only failures are shown; a successful feature settings fetch changes nothing on this
            // screen.
            if (message.IsFeatureSettingGetSuccessfully)
            {
                return;
            }

            // The error dialog is built from the message's error and this screen's name.
            await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(message.Error, GetScreenName()), FeatureSettingsFailedMessageId);
        }

        public string ConfirmationText { get; set; }

        public string ConfirmationSubtitleText { get; set; }

        public string BuildYourProfileText => GetTranslation("BuildYourProfile");

        public string ReturnToJobListingsText
        {
            get => _returnToJobListingsText;
            set => SetProperty(ref _returnToJobListingsText, value);
        }

        public ICommand GoProfileBuildCommand { get; }

        public ICommand GoDoneCommand { get; }

        public ICommand GoToJobListingsCommand { get; }

        public bool ReturnToJobListButtonEnabled { get; private set; }

        public bool DoneButtonEnabled { get; private set; }

        public bool AnyButtonTapped { get; set; }

        public bool AutoClose { get; private set; }

        public bool BuildYourProfileButtonEnabled
        {
            get => _buildYourProfileButtonEnabled;
            set => SetProperty(ref _buildYourProfileButtonEnabled, value);
        }

        private void DoGoProfileBuild()
        {
            AnyButtonTapped = true;
            CloseWithResult(this, ConfirmationViewParameters.ConfirmationViewRequestCode, ConfirmationViewResult.BuildYourProfile);
        }

        /// <summary>
        /// Because this method is async void, the delay does not hold up activation. Example: with
        /// AutoClose set and Done tapped after one second, nothing happens at three seconds; with
        /// no tap, the screen closes with ConfirmationViewResult.None.
        /// </summary>
        public override async void OnActivated()
        {
            base.OnActivated();
            await Task.Delay(TimeSpan.FromSeconds(TimeDelay));

            if (!AnyButtonTapped && AutoClose)
            {
                // Goes through the command, so an automatic close takes the same path as tapping
                // Done.
                GoDoneCommand.Execute(null);
            }
        }

        private void DoDone()
        {
            AnyButtonTapped = true;
            CloseWithResult(this, ConfirmationViewParameters.ConfirmationViewRequestCode, ConfirmationViewResult.None);
        }

        private void DoJobListings()
        {
            AnyButtonTapped = true;
            CloseWithResult(this, ConfirmationViewParameters.ConfirmationViewRequestCode, ConfirmationViewResult.ReturnToJobListings);
        }
    }
}
