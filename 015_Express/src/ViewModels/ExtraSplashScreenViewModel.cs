/*
 * Decides where the app goes after launch. The first activation reads maintenance settings once;
 * if a maintenance or pre-maintenance screen applies, it shows that screen modally and relays
 * later maintenance messages to it, and otherwise continues into OnActivatedInternal. That step
 * clears tokens when remembered login is off, may show a welcome message screen, and then
 * navigates to the tour or to the tab bar before closing itself. Because returning to this screen
 * activates it again, the Presented flags carry decisions between activations. Deactivation starts
 * the version-control check.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models.Enums;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Services;
using Express.Services.Data;
using Express.Services.Dialog;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Serilog;

namespace Express.ViewModels
{
    [ScreenName("Extra Splash Screen")]
    public class ExtraSplashScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// Makes GetMaintenanceSettingsAsync run only on the first activation; later activations go
        /// straight to OnActivatedInternal.
        /// </summary>
        private bool _maintenanceStateHasBeenChecked;
        private readonly IKeyValueStoreService _keyValueService;
        private readonly IWelcomeMessageService _welcomeMessageService;
        private readonly IMaintenanceService _maintenanceService;
        private readonly ISettingsService _settingsService;
        private MvxSubscriptionToken _maintenanceToken;
        private MaintenanceWithParametersMessage _maintenanceMessage;

        /// <summary>
        /// Dialog id whose TaskCompletionSource, if one is pending, is awaited before the welcome
        /// screen is shown.
        /// </summary>
        public static string SplashScreenDialogId = "ExtraSplashScreenViewModel";

        /// <summary>
        /// Once true, later activations skip the welcome check and move on to the tour or the tab
        /// bar.
        /// </summary>
        public bool WelcomeMessageScreenPresented { get; private set; }
        public bool MaintenanceScreenPresented { get; private set; }
        public bool PreMaintenanceScreenPresented { get; private set; }
        /// <summary>
        /// The tour is due whenever the "TourComplete" key has never been stored, whatever its
        /// value.
        /// </summary>
        private bool ShouldShowTour()
        {
            var value = "";
            var tourCompleteExists = _keyValueService.TryGetValueForKey("TourComplete", out value);
            return !tourCompleteExists;
        }

        public ExtraSplashScreenViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, ISettingsService settingsService, 
            IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService,
            IKeyValueStoreService keyValueService, IWelcomeMessageService welcomeMessageService, IMaintenanceService maintenanceService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _keyValueService = keyValueService;
            _welcomeMessageService = welcomeMessageService;
            _maintenanceService = maintenanceService;
            _settingsService = settingsService;
            keyValueService.SetValueForKey("DeepLinkKey", ""); //Do this as soon as possible so that other code doesn't interfere.
            _settingsService.ResetLastZoomLevels();
        }

        /// <summary>
        /// The first-launch flag is reset to false on every call and set to true only when the tour
        /// is shown. In maintenance mode the method returns without navigating or closing, so the
        /// splash stays up.
        /// </summary>
        private async Task GoToInitialView(TabBarParameters hint)
        {
            Logger.Verbose($"About to display initial screen with navigation hint {hint}");
            SetInformationAboutFirstLaunchAfterInstallation(false);
            if (_maintenanceService.IsInMaintenanceMode)
                return;

            if (ShouldShowTour())
            {
                SetInformationAboutFirstLaunchAfterInstallation(true);
                await _navigationService.Navigate<TourGetStartedViewModel>();
            }
            else
            {
                // hint is null when this is reached from the general exception handler in
                // OnActivatedInternal.
                await this.ShowViewModelWithCustomParameters<TabBarViewModel>(hint);
            }
            await _navigationService.Close(this);
        }

        private void SetInformationAboutFirstLaunchAfterInstallation(bool isFirstLaunch)
        {
            _settingsService.IsFirstApplicationLaunchAfterInstallation = isFirstLaunch;
        }
        internal async Task OnActivatedInternal()
        {
            try
            {
                if (!SettingsService.RememberLoginEnabled)
                {
                    DataContext.AuthenticationService.DeleteTokens();
                }

                // The welcome check is skipped once the welcome screen or a pre-maintenance screen
                // has been shown.
                var shouldCheckWelcomeMessage = !WelcomeMessageScreenPresented && !PreMaintenanceScreenPresented;

                if (shouldCheckWelcomeMessage)
                    shouldCheckWelcomeMessage = await _welcomeMessageService.ShouldShowWelcomeMessage(DataContext); 
                
                if (shouldCheckWelcomeMessage)
                {
                    // If anything inside fails, the helper handles it and
                    // WelcomeMessageScreenPresented stays false, so flow continues to
                    // GoToInitialView.
                    await ExecuteInCatchBlockWithErrorHandling(async () =>
                    {
                        var settingsResponse = await DataContext.WebSettingsService.GetSettingsAsync();
                        var settings = settingsResponse.Value?.Settings;

                        // Without settings no welcome screen is shown, and the flag check below
                        // lets navigation proceed.
                        if (settings == null)
                            return;
                        // Waits for a pending splash dialog to finish so the welcome screen is not
                        // pushed on top of it.
                        var taskCompletionSource
                            = ProcessHUDService.GetDialogTaskCompletionSource<bool>(SplashScreenDialogId);
                        if (taskCompletionSource != null)
                            await taskCompletionSource.Task;

                        WelcomeMessageScreenPresented = true;
                        var settingsList = settings.ToList();
                        // Title and message come from the settings with matching keys; a missing
                        // key gives null.
                        await this.ShowViewModelWithCustomParameters<WelcomeMessageViewModel>(new WelcomeMessageViewModelParameters
                        {
                            WelcomeTitleText = settingsList.FirstOrDefault(s => s.Key == SettingType.WelcomeScreenTitle)?.Value,
                            WelcomeMessageHtmlText = settingsList.FirstOrDefault(s => s.Key == SettingType.WelcomeScreenMessage)?.Value
                        });
                    });
                    // When the welcome screen was shown, returns without leaving this screen; the next
                    // OnActivated, after the welcome screen closes, continues to the tour or tabs.
                    if (WelcomeMessageScreenPresented)
                        return;
                }
                await GoToInitialView(new TabBarParameters());
            }
            catch (RefreshTokenInvalidException)
            {
                // A rejected refresh token still leads to the initial view, but with WasLoggedOut
                // set in the hint.
                await GoToInitialView(new TabBarParameters {WasLoggedOut = true });
            }
            catch (Exception e)
            {
                Logger.Warning(e.ToString());
                // Any other failure is logged and navigation proceeds with no hint.
                await GoToInitialView(null);
            }
        }

        public override async void OnActivated()
        {
            base.OnActivated();
            try
            {
                // If reading maintenance settings throws NoConnectivityDataException, the catch
                // below continues startup as though no maintenance screen applied.
                var showedMaintenance = await CheckMaintenanceState();

                if (showedMaintenance)
                    return;

                await OnActivatedInternal();
            }
            catch (NoConnectivityDataException)
            {
                await OnActivatedInternal();
            }
        }

        /// <summary>
        /// Returns true when maintenance handling has taken over, so OnActivated must not run
        /// OnActivatedInternal again; ShowMaintenanceScreenIfNeeded either shows the screen or
        /// calls OnActivatedInternal itself. Example: on a second activation this returns false and
        /// OnActivated runs OnActivatedInternal.
        /// </summary>
        private async Task<bool> CheckMaintenanceState()
        {
            if (_maintenanceStateHasBeenChecked)
                return false;

            _maintenanceMessage = await _maintenanceService.GetMaintenanceSettingsAsync();
            _maintenanceStateHasBeenChecked = true;

            if (_maintenanceMessage.RecognitionNotPossible)
                return false;

            await ShowMaintenanceScreenIfNeeded();
            return true;
        }
        
        private async Task ShowMaintenanceScreenIfNeeded()
        {
            try
            {
                // For any state other than Show, startup continues here rather than in
                // OnActivated, because this method's caller returns true.
                if (_maintenanceMessage.MaintenanceScreenState == MaintenanceScreenState.Show)
                {
                    switch (_maintenanceMessage.MaintenanceScreenType)
                    {
                        case MaintenanceScreenType.Maintenance:
                            MaintenanceScreenPresented = true;
                            break;
                        case MaintenanceScreenType.PreMaintenance:
                            // This flag stops OnActivatedInternal from offering the welcome
                            // message on later activations.
                            PreMaintenanceScreenPresented = true;
                            break;
                    }

                    await this.ShowViewModelAsModalWithCustomParameters<MaintenanceScreenViewModel>(_maintenanceMessage.ToViewModelMessage());

                    // Subscribed only after the modal is shown, so updates go to a screen that
                    // exists.
                    _maintenanceToken = MessengerService.SubscribeOnMainThread<MaintenanceWithParametersMessage>(OnUpdateMaintenanceScreen);
                    Logger.Information("ExtraSplashScreenViewModel - Maintenance Message registered");
                }
                else
                {
                    await OnActivatedInternal();
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex, "ExtraSplashScreenViewModel(ShowMaintenanceScreenIfNeeded) - Problem with opening maintenance screen");
            }
        }
        
        /// <summary>
        /// Hide unsubscribes and forwards the message, Update only forwards it, and other states
        /// are ignored. Forwarding converts it with ToViewModelMessage for the maintenance screen.
        /// </summary>
        protected void OnUpdateMaintenanceScreen(MaintenanceWithParametersMessage message)
        {
            try
            {
                switch (message.MaintenanceScreenState)
                {
                    case MaintenanceScreenState.Hide:
                        Logger.Information("ExtraSplashScreenViewModel - Unsubscribe from Maintenance Message");
                        MessengerService.Unsubscribe<MaintenanceWithParametersMessage>(_maintenanceToken);
                        MessengerService.Publish(message.ToViewModelMessage());
                        break;
                    case MaintenanceScreenState.Update:
                        MessengerService.Publish(message.ToViewModelMessage());
                        break;
                    default:
                        break;
                }
            }
            catch(Exception)
            {
                Logger.Error($"ExtraSplashScreenViewModel(UpdateMaintananceScreen) - Problem with opening maintenance screen");
            }
        }

        public override void OnDeactivated()
        {
            base.OnDeactivated();
            // Runs on every deactivation, resolving both services from the IoC container each
            // time.
            StartVersionControlServiceCheck();
        }

        private static void StartVersionControlServiceCheck()
        {
            Mvx.IoCProvider.Resolve<IVersionControlService>().Start();
            Mvx.IoCProvider.Resolve<IVersionControlUpdateHandler>().Register();
        }
    }
}
