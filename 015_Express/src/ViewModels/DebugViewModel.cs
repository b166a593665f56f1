/*
 * Debug screen that shows the device id and the current web API configuration. It has commands to
 * throw a test crash, open the environment picker and close the screen. The configuration
 * properties read the current configuration on every get, so they reflect a change made in the
 * picker whenever the view reads them again.
 */
namespace Express.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Express.CustomAttributes;
    using Express.Core.Services.Data;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Services.Data;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using Serilog;

    [ScreenName("Debug Screen")]
    public class DebugViewModel : BaseViewModel
    {
        private readonly IConfigurationService _configurationService;
        private readonly IDeviceIdService _deviceIdService;

        private string _deviceId;

        public string DeviceId
        {
            get => _deviceId;
            set => SetProperty(ref _deviceId, value);
        }

        public string WebApiEnvironmentText => _configurationService.GetCurrentConfiguration().Name;

        public string BaseWebApiAddress => _configurationService.GetCurrentConfiguration().BaseWebApiAddress;

        public string DatabasePath => _configurationService.GetCurrentConfiguration().DatabasePath;

        public string DebugDatabasePath => _configurationService.GetCurrentConfiguration().DebugDatabasePath;

        public ICommand CrashCommand { get; }

        public ICommand ShowWebApiEnvironmentsCommand { get; }

        public ICommand DoneCommand { get; }

        public DebugViewModel(
            IDataContext dataContext,
            IDeviceIdService deviceIdService,
            ILogger logger,
            IAnalyticsService tracker,
            IConfigurationService debugConfigurationService,
            IParameterService parameterService,
            ISettingsService settingsService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _deviceIdService = deviceIdService;
            _configurationService = debugConfigurationService;

            CrashCommand = new MvxCommand(ForceCrash);
            ShowWebApiEnvironmentsCommand = new MvxCommand(ShowWebApiEnvironments);
            DoneCommand = new MvxCommand(Dismiss);
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Filled only after base initialization has finished.
            DeviceId = _deviceIdService.GetOrGenerateDeviceId();
        }

        static void ForceCrash()
        {
            // The exception is not caught here, so it leaves the command handler.
            throw new Exception("Forced application crash");
        }

        private void ShowWebApiEnvironments()
        {
            // Navigation is started but not awaited.
            _navigationService.Navigate<DebugWebApiEnvironmentViewModel>();
        }

        private void Dismiss()
        {
            // The close is not awaited.
            _navigationService.Close(this);
        }
    }
}
