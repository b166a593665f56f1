/*
 * Drives the sweepstake screen. Prepare marks the view visible, ends the service's first-launch
 * counting, clears the Profile tab badge, and then reads the opening context from the parameters.
 * Each button first tracks an analytics event, choosing the profile or popup variant by
 * OpenedFromProfile. Every button then ends in CloseInternal. CloseInternal clears the visibility
 * flag, destroys the view model, returns a successful result under the request code, and then asks
 * the result navigation service to check for finishing. Enter Now first opens a web view for the
 * sweepstake's URL and waits for its result before closing.
 */
using Express.Configuration;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Messages.Parameters;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services;
using Express.Services.Support;
using MvvmCross;
using MvvmCross.Commands;
using Serilog;
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace Express.ViewModels
{
    [ScreenName("Sweepstake screen")]
    public class SweepstakeViewModel : BaseViewModel
    {
        private readonly IViewModelResultNavigationService _viewModelNavigationService;
        private readonly ISweepstakeService _sweepstakeService;
        private bool _openedFromProfile;
        private ISweepstake _sweepstake;

        /// <summary>
        /// These are expression-bodied, so every read creates a new command object.
        /// </summary>
        public MvxCommand CloseCommand => new MvxCommand(ClosePopup);
        public MvxAsyncCommand EnterNowCommand => new MvxAsyncCommand(OnEnterNow);
        public MvxCommand MaybeLaterCommand => new MvxCommand(OnMaybeLater);
        public MvxCommand DontShowAgainCommand => new MvxCommand(OnDontShowAgain);

        public string EnterNowButtonText => GetTranslation("EnterNow");

        /// <summary>
        /// When opened from the profile, the dismiss button reads Cancel; otherwise it reads Maybe
        /// Later.
        /// </summary>
        public string MaybeLaterButtonText => OpenedFromProfile ? GetTranslation("Cancel") : GetTranslation("MaybeLater");

        public string DontShowMeButtonText => GetTranslation("DontShowMe");

        public bool OpenedFromProfile
        {
            get => _openedFromProfile;
            set => SetProperty(ref _openedFromProfile, value);
        }

        public ISweepstake Sweepstake
        {
            get => _sweepstake;
            set => SetProperty(ref _sweepstake, value);
        }

        public SweepstakeViewModel(Core.Services.Data.IDataContext dataContext, ILogger logger, IAnalyticsService trackerService, ISettingsService settingsService, IParameterService parametersService, IProcessHUDService processHUDService, IMvxNavigationService navigationService, ISweepstakeService sweepstakeService) : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
            _sweepstakeService = sweepstakeService;
            _viewModelNavigationService = Mvx.IoCProvider.Resolve<IViewModelResultNavigationService>();
            // This is the same request code that CloseInternal passes to CloseWithResult.
            ViewModelRequestCode = SweepstakeParameters.RequestCode;
        }

        public override void Prepare(object parameters)
        {
            // These steps run whatever parameters arrive. If the parameters are not
            // SweepstakeParameters, OpenedFromProfile and Sweepstake keep their previous values.
            StaticSettings.SweepstakeViewIsVisible = true;
            _sweepstakeService.ExitFromFirstLaunchCounting();
            ClearSweepstakeBadgeOnProfileTab();

            if (parameters is SweepstakeParameters sweepstakeParameters)
            {
                OpenedFromProfile = sweepstakeParameters.OpenedFromProfile;
                Sweepstake = sweepstakeParameters.Sweepstake;
            }
        }

        private void OnMaybeLater()
        {
            Tracker.TrackUserFlow(OpenedFromProfile
                ? AnalyticsConstants.UserFlowAction.SweepstakeCancelProfile
                : AnalyticsConstants.UserFlowAction.SweepstakeMaybeLaterPopup);
            CloseInternal();
        }

        private void OnDontShowAgain()
        {
            Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.SweepstakeDontShowPopup);
            // Records the opt-out in SettingsService before the screen closes.
            SettingsService.DontShowSweepstakePopUp = true;
            CloseInternal();
        }

        private async Task OnEnterNow()
        {
            Tracker.TrackUserFlow(OpenedFromProfile
                ? AnalyticsConstants.UserFlowAction.SweepstakeEnterNowProfile
                : AnalyticsConstants.UserFlowAction.SweepstakeEnterNowPopup);
            var webViewParameters = new WebViewParameters {Url = Sweepstake.Url, ViewTitle = Sweepstake.Title};
            // The await makes the screen close only after the web view returns its result.
            await this.
                ShowViewModelWithResultAndCustomParameters<WebViewModel, BaseResult>(WebViewParameters.RequestCode,
                    webViewParameters);
            CloseInternal();
        }

        private void ClosePopup()
        {
            Tracker.TrackUserFlow(OpenedFromProfile
                ? AnalyticsConstants.UserFlowAction.SweepstakeCloseProfile
                : AnalyticsConstants.UserFlowAction.SweepstakeClosePopup);
            CloseInternal();
        }

        private void CloseInternal()
        {
            // Resets the flag Prepare set, so it is already false when the navigation service
            // check runs last.
            StaticSettings.SweepstakeViewIsVisible = false;
            Destroy();
            this.CloseWithResult(this, SweepstakeParameters.RequestCode, new BaseResult {IsSuccess = true});
            _viewModelNavigationService.CheckForFinishingShowSweepstakeViewModel();
        }

        private void ClearSweepstakeBadgeOnProfileTab()
        {
            // A badge count of 0 on the Profile tab clears the badge.
            MessengerService.Publish(new TabBarBadgeMessage(this, TabBarSectionMessage.TabBarSections.Profile, 0));
        }
    }
}
