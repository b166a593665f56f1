/*
 * Backs the screen shown when location access is off, with three actions: dismiss it, dismiss it
 * and publish a DisabledLocationMessage, or open the app's device settings. The commands are built
 * once in the constructor and bound by the view. Closing goes through the navigation service, and
 * the publishing variant sends its message on the messenger after the close is requested. Opening
 * settings reports failures through an error dialog shown by the HUD service. It uses one text
 * when settings cannot be opened and another when an open attempt returns false.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using Serilog;
using Xamarin.Essentials;
using MvxMessenger = MvvmCross.Plugin.Messenger;
using MvvmCross.Navigation;

namespace Express.ViewModels
{
    [ScreenName("Location Service Disabled Screen")]
    public class LocationServiceDisabledViewModel : BaseViewModel
    {
        readonly IPermissionsService _permissionService;
        readonly IDeviceSettingsService _deviceSettingsService;

        #region Translations

        public string HeaderText => GetTranslation("LocationServiceIsDisabled");
        public string MessageText => GetTranslation("LocationServiceDisabledMessage");
        /// <summary>
        /// Button titles are upper-cased after lookup, while the two alert texts below are used
        /// exactly as returned.
        /// </summary>
        public string GoToSettingsButtonTitle => GetTranslation("GoToSettings").ToUpper();
        public string DismissButtonTitle => GetTranslation("Dismiss").ToUpper();
        public string CannotOpenDeviceSettingsAlertMessage => GetTranslation("CouldNotOpenDeviceSettings");
        public string FailedToOpenDeviceSettingsAlertMessage => GetTranslation("FailedToOpenDeviceSettings");

        #endregion

        #region Bindings

        public ICommand DismissCommand { get; }
        public ICommand DismissAndShowLocationPromptCommand { get; }
        public ICommand GoToSettingsCommand { get; }

        #endregion

        #region Constructors

        public LocationServiceDisabledViewModel(IDataContext dataContext, ILogger logger,
            IAnalyticsService tracker, ISettingsService settingsService, IPermissionsService permissionService,
            IDeviceSettingsService deviceSettingsService, IParameterService parameterService,
            IProcessHUDService processHUDService, IMvxNavigationService navigationService) :
            base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _permissionService = permissionService;
            _deviceSettingsService = deviceSettingsService;

            // GoToSettings is asynchronous, so it is wrapped in MvxAsyncCommand, which lets its
            // dialog awaits run inside the command.
            DismissCommand = new MvxCommand(Dismiss);
            DismissAndShowLocationPromptCommand = new MvxCommand(DismissAndShowLocationPrompt);
            GoToSettingsCommand = new MvxAsyncCommand(GoToSettings);
        }

        #endregion

        #region Actions

        /// <summary>
        /// Reports whether the when-in-use location permission is currently granted, as answered by
        /// the permissions service.
        /// </summary>
        public async Task<bool> IsLocationServiceEnabled()
        {
            return await _permissionService.IsPermissionGranted<Permissions.LocationWhenInUse>();
        }

        void Dismiss()
        {
            _navigationService.Close(this);
        }

        void DismissAndShowLocationPrompt()
        {
            // The screen is closed before the message goes out, so subscribers react after the
            // navigation away has been requested.
            _navigationService.Close(this);
            MessengerService.Publish(new DisabledLocationMessage(this));
        }

        async Task GoToSettings()
        {
            // There are two failure cases with distinct texts: settings cannot be opened at all,
            // or opening was tried and returned false.
            if (_deviceSettingsService.CanOpenAppSettings())
            {
                var openedSettings = await _deviceSettingsService.OpenAppSettings();
                if (!openedSettings)
                {
                    var errorDialog = new AsyncErrorDialogParametersBuilder()
                        .AddMessage(FailedToOpenDeviceSettingsAlertMessage);
                    await ProcessHUDService.ShowDialogAsync(errorDialog.Build());
                }
            }
            else
            {
                var errorDialog = new AsyncErrorDialogParametersBuilder()
                    .AddMessage(CannotOpenDeviceSettingsAlertMessage);
                await ProcessHUDService.ShowDialogAsync(errorDialog.Build());
            }
        }

        #endregion
    }
}
