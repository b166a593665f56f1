/*
 * Debug screen for switching between web API configuration environments. It lists the environments
 * from the configuration service and exposes the first three names as fixed slots.
 * SelectedConfiguration reads from the service and writes back through SelectEnvironment, so the
 * service is the only place the choice is stored. The previous environment is kept so the view can
 * show whether the choice changed. ResendPushNotificationToken only resets the registered flag on
 * the token holder.
 */
namespace Express.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Express.CustomAttributes;
    using Express.Configuration;
    using Express.Core.Services.Data;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Services.Data;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using Serilog;

    [ScreenName("Debug Web API Environment Screen")]
    public class DebugWebApiEnvironmentViewModel : BaseViewModel
    {
        private readonly IConfigurationService _configurationService;
        private readonly IPushNotificationTokenStateHolder _pushNotificationTokenStateHolder;

        private IConfigurationEnvironment _previousConfiguration;

        /// <summary>
        /// Builds a new list on every access; the slot properties and SelectedIndex each call it
        /// again.
        /// </summary>
        public List<IConfigurationEnvironment> Configurations => _configurationService.GetConfigurationEnvironments().ToList();

        public string Environment1
        {
            get
            {
                // Example: with two environments, Environment1 and Environment2 show their names
                // and Environment3 shows "<empty>".
                if (!Configurations.Any()) return "<empty>";
                return Configurations[0].Name;
            }
        }

        public string Environment2
        {
            get
            {
                if (Configurations.Count() <= 1) return "<empty>";
                return Configurations[1].Name;
            }
        }

        public string Environment3
        {
            get
            {
                if (Configurations.Count() <= 2) return "<empty>";
                return Configurations[2].Name;
            }
        }

        public IConfigurationEnvironment SelectedConfiguration
        {
            get => _configurationService.GetCurrentConfiguration();
            // The setter goes through SelectEnvironment, so a binding and the command follow the
            // same steps.
            set => SelectEnvironment(value);
        }

        /// <summary>
        /// Gives -1 when the current configuration is not found in the list.
        /// </summary>
        public int SelectedIndex => Configurations.IndexOf(SelectedConfiguration);

        public bool ConfigurationHasChanged
        {
            get
            {
                // Both sides are interface references, so != compares references.
                return SelectedConfiguration != _previousConfiguration;
            }
        }

        public ICommand SelectEnvironmentCommand { get; }

        public ICommand DoneCommand { get; }

        public DebugWebApiEnvironmentViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            IConfigurationService configurationService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IPushNotificationTokenStateHolder pushNotificationTokenStateHolder)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _configurationService = configurationService;
            _pushNotificationTokenStateHolder = pushNotificationTokenStateHolder;

            // Captured at construction, so ConfigurationHasChanged starts out false.
            _previousConfiguration = SelectedConfiguration;

            SelectEnvironmentCommand = new MvxCommand<IConfigurationEnvironment>(SelectEnvironment);
            DoneCommand = new MvxCommand(Dismiss);
        }

        void SelectEnvironment(IConfigurationEnvironment configuration)
        {
            // Each selection moves the baseline to the environment that was current just before.
            // Example: A to B gives true; choosing B again gives false.
            _previousConfiguration = SelectedConfiguration;
            _configurationService.SetCurrentConfiguration(configuration);
            RaisePropertyChanged(() => SelectedConfiguration);
            RaisePropertyChanged(() => ConfigurationHasChanged);
        }

        void Dismiss()
        {
            _navigationService.Close(this);
        }

        public void ResendPushNotificationToken()
        {
            // Only clears the flag on the shared holder; nothing is sent from here.
            _pushNotificationTokenStateHolder.NotificationTokenRegistered = false;
        }
    }
}
