/*
 * Fetches maintenance settings from the web settings service and turns the response into a
 * MaintenanceWithParametersMessage. That message says whether a maintenance or pre-maintenance
 * screen should be shown, updated or hidden, or that the state could not be recognised. Before a
 * visible maintenance screen is reported, running work is stopped: cache updates are stopped,
 * data-context network requests are cancelled and progress dialogs are hidden.
 * UpdateMaintenanceModeAsync also publishes the message through the messenger and reports whether
 * a screen is visible, while GetMaintenanceSettingsAsync only returns the message.
 * IsInMaintenanceMode chooses between the Show and Update states, and this class never sets it.
 */
namespace Express.Services
{
    using System;
    using System.Threading.Tasks;
    using Express.Core.Services.Data;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Messages;
    using Express.Models;
    using Express.Models.Enums;
    using Express.Models.Settings;
    using Express.MobileApi.Dto.Interfaces.Settings;
    using Express.Services.Data;
    using Express.Services.Data.CacheUpdateHelper;
    using Express.Services.Support;
    using MvvmCross.Plugin.Messenger;
    using Serilog;

    /// <inheritdoc cref="IMaintenanceService"/>
    public class MaintenanceService : IMaintenanceService, IValidDataContextUsageEvidence
    {
        private readonly MvxSubscriptionToken _sectionToken;
        private readonly IDataContextManager _dataContextManager;
        private readonly ILogger _logger;
        private readonly IProcessHUDService _processHudService;
        private readonly IConnectivityService _connectivityService;
        private readonly ICacheUpdateHelperService _cacheUpdateHelperService;
        private readonly IMvxMessenger _messenger;
        private readonly IDataContext _dataContext;

        /// <inheritdoc />
        public bool IsInMaintenanceMode { get; set; }

        /// <inheritdoc />
        public MaintenanceService(IDataContextManager dataContextManager,
            ILogger logger,
            ICacheUpdateHelperService cacheUpdateHelperService,
            IMvxMessenger messenger,
            IDataContext dataContext,
            IProcessHUDService processHudService,
            IConnectivityService connectivityService)
        {
            _dataContextManager = dataContextManager;
            _logger = logger;
            _processHudService = processHudService;
            _connectivityService = connectivityService;
            _cacheUpdateHelperService = cacheUpdateHelperService;
            _messenger = messenger;
            _dataContext = dataContext;
            // Registers this instance with the data context as its usage evidence. The same
            // instance is also passed to every message this class builds.
            _dataContext.SetValidDataContextUsageEvidence(this);
        }

        /// <inheritdoc />
        public async Task<bool> UpdateMaintenanceModeAsync()
        {
            try
            {
                // When offline, no request is made and nothing is published.
                if (!_connectivityService.IsConnected)
                {
                    return false;
                }

                var updatedMaintenanceSettings = await GetMaintenanceSettingsAsyncInternal();

                // An unrecognised result is neither acted on nor published, and counts as no
                // visible screen.
                if (updatedMaintenanceSettings.RecognitionNotPossible)
                {
                    return false;
                }

                // Work is cancelled before subscribers receive the message.
                await CancelOperationsIfNeeded(updatedMaintenanceSettings);
                _messenger.Publish(updatedMaintenanceSettings);
                // Returns true for any state other than Hide, for example Show or Update.
                return updatedMaintenanceSettings.MaintenanceScreenState != MaintenanceScreenState.Hide;
            }
            catch (NoConnectivityDataException e)
            {
                // This exception comes from the internal fetch when the response carries an error
                // with the default status code. It is logged at information level rather than as
                // an error.
                _logger.Information("No Connectivity occured on maintenance update - " + e.Message);
                return false;
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on maintenance update - " + e.Message);
                return false;
            }
        }

        /// <inheritdoc />
        public async Task<MaintenanceWithParametersMessage> GetMaintenanceSettingsAsync()
        {
            try
            {
                var maintenanceSettings = await GetMaintenanceSettingsAsyncInternal();

                // Unlike UpdateMaintenanceModeAsync, this method cancels work for a recognised
                // result but does not publish it.
                if (!maintenanceSettings.RecognitionNotPossible)
                {
                    await CancelOperationsIfNeeded(maintenanceSettings);
                }
                
                return maintenanceSettings;
            }
            catch (NoConnectivityDataException e)
            {
                _logger.Information("No Connectivity occured on maintenance update - " + e.Message);
                // Failures never reach the caller; a faulty message is returned instead.
                return new MaintenanceWithParametersMessage(this).BuildMessageAsFaulty();
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on maintenance update - " + e.Message);
                return new MaintenanceWithParametersMessage(this).BuildMessageAsFaulty();
            }
        }

        /// <summary>
        /// Only a visible maintenance screen stops work. A pre-maintenance screen, or any screen in
        /// the Hide state, leaves running operations alone.
        /// </summary>
        internal async Task CancelOperationsIfNeeded(MaintenanceWithParametersMessage maintenanceWithParametersMessage)
        {
            if (maintenanceWithParametersMessage.MaintenanceScreenType == MaintenanceScreenType.Maintenance &&
                maintenanceWithParametersMessage.MaintenanceScreenState != MaintenanceScreenState.Hide)
            {
                await CancelOperations();
            }
        }

        private async Task<MaintenanceWithParametersMessage> GetMaintenanceSettingsAsyncInternal()
        {
            try
            {
                var maintenanceResponse = await _dataContext.WebSettingsService.GetMaintenanceSettingsAsync();

                // A null Error makes the switch value null, which matches no case, so the code
                // falls through. An error whose status code is the enum default is treated as no
                // connectivity, and either timeout code gives a faulty message.
                switch (maintenanceResponse.Error?.HttpStatusCode)
                {
                    case default(System.Net.HttpStatusCode):
                        throw new NoConnectivityDataException();
                    case System.Net.HttpStatusCode.GatewayTimeout:
                    case System.Net.HttpStatusCode.RequestTimeout:
                        return new MaintenanceWithParametersMessage(this).BuildMessageAsFaulty();
                }

                // A response that failed without a matched status code gets default maintenance
                // parameters, in the Show or Update state.
                if (!maintenanceResponse.Succeed)
                {
                    return CreateDefaultMessage();
                }

                MaintenanceWithParametersMessage maintenanceWithParametersMessage;
                // The hide check runs first, then the show check, and anything else is faulty. For
                // example, Maintenance present but off with PreMaintenance null fails both checks
                // and yields a faulty message.
                if (this.CheckNeedToHideMaintenanceScreen(maintenanceResponse.Value))
                {
                    maintenanceWithParametersMessage = new MaintenanceWithParametersMessage(this).BuildMessageToHide();
                }
                else if (this.CheckNeedToShowOrUpdateMaintenanceScreen(out var maintenanceObject, maintenanceResponse.Value))
                {
                    // Update when a maintenance screen is already active, otherwise Show.
                    var screenState = IsInMaintenanceMode ? MaintenanceScreenState.Update : MaintenanceScreenState.Show;
                    maintenanceWithParametersMessage = new MaintenanceWithParametersMessage(this).BuildMaintenanceParameters(maintenanceObject, screenState);
                }
                else
                {
                    maintenanceWithParametersMessage = new MaintenanceWithParametersMessage(this).BuildMessageAsFaulty();
                }

                return maintenanceWithParametersMessage;
            }
            catch (NoConnectivityDataException)
            {
                // Rethrown so the public methods can log it at information level.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, including one inside the builders, becomes a faulty message.
                _logger.Error("Error occured during creation data for Maintenance Screen : " + e.Message);
                return new MaintenanceWithParametersMessage(this).BuildMessageAsFaulty();
            }
        }

        private MaintenanceWithParametersMessage CreateDefaultMessage()
        {
            var screenState = IsInMaintenanceMode ? MaintenanceScreenState.Update : MaintenanceScreenState.Show;
            return new MaintenanceWithParametersMessage(this).BuildMaintenanceParametersDefault(screenState);
        }

        /// <summary>
        /// The cache helper is stopped before requests are cancelled, and dialogs are hidden only
        /// after the awaited cancellation finishes.
        /// </summary>
        private async Task CancelOperations()
        {
            _logger.Warning("VersionControlService - Stopping ICacheUpdateHelperService to prevent further calls to incompatible API");
            _cacheUpdateHelperService.Stop();

            _logger.Warning("VersionControlService - Cancelling all DataContext-related network requests");
            await _dataContextManager.CancelAll();

            _processHudService.HideAllDialogs();
        }

        /// <summary>
        /// Maintenance wins when both Maintenance and PreMaintenance are on. On false,
        /// maintenanceObject is null.
        /// </summary>
        private bool CheckNeedToShowOrUpdateMaintenanceScreen(out MaintenanceObject maintenanceObject, IMaintenanceSettingsResponse maintenanceResponse)
        {
            maintenanceObject = null;

            if (maintenanceResponse.Maintenance != null && maintenanceResponse.Maintenance.IsOn)
            {
                maintenanceObject = MaintenanceObject.CreateMaintenanceObject(maintenanceResponse.Maintenance);
                return true;
            }

            if (maintenanceResponse.PreMaintenance != null && maintenanceResponse.PreMaintenance.IsOn)
            {
                maintenanceObject = MaintenanceObject.CreatePreMaintenanceObject(maintenanceResponse.PreMaintenance);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hides only when both fields are null, or both are present and off. A mix of one null and
        /// one off returns false here.
        /// </summary>
        private bool CheckNeedToHideMaintenanceScreen(IMaintenanceSettingsResponse maintenanceResponse)
        {
            var bothFieldsAreNull = maintenanceResponse.Maintenance == null && maintenanceResponse.PreMaintenance == null;
            var maintenanceFieldIsOff = maintenanceResponse.Maintenance != null && !maintenanceResponse.Maintenance.IsOn;
            var preMaintenanceFieldIsOff = maintenanceResponse.PreMaintenance != null && !maintenanceResponse.PreMaintenance.IsOn;
            var preMaintenanceAndMaintenanceAreOff = maintenanceFieldIsOff && preMaintenanceFieldIsOff;
            
            return bothFieldsAreNull || preMaintenanceAndMaintenanceAreOff;
        }
    }
}
