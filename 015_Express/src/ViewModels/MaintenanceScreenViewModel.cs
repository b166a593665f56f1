/*
 * Shows a maintenance notice whose title, body and dismiss-button visibility come from
 * MaintenanceViewModelMessage data. That data arrives first as the navigation parameter and later
 * through messages received on the main thread. The shared maintenance service flag is set when a
 * message is prepared and cleared on close. A message whose state is Hide closes the screen
 * instead of updating it. Closing returns false as the screen result and then drops the
 * subscription.
 */
using System;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.ViewModels;
using Express.Messages;
using Express.Models.Enums;
using Express.Services;
using MvvmCross.Commands;
using Serilog;
using MvvmCross.Navigation;
using MvxMessenger = MvvmCross.Plugin.Messenger;

namespace Express.ViewModels
{
    [ScreenName("Maintenance Screen")]
    public class MaintenanceScreenViewModel : BaseViewModel<bool>
    {
        #region Private Fields

        readonly IMaintenanceService _maintenanceService;
        readonly MvxMessenger.MvxSubscriptionToken _updateViewToken;

        bool _showDismissButton;
        string _title;
        string _body;
        bool _isHtml;

        #endregion


        #region Initialization


        public MaintenanceScreenViewModel(IDataContext dataContext, ILogger logger,
            IAnalyticsService trackerService, ISettingsService settingsService,
            IParameterService parametersService, IProcessHUDService processHUDService, IMvxNavigationService navigationService, IMaintenanceService maintenanceService)
            : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
            _maintenanceService = maintenanceService;
            // The subscription lives from construction until CloseView removes it using this
            // token.
            _updateViewToken = MessengerService.SubscribeOnMainThread<MaintenanceViewModelMessage>(OnUpdateView);
        }

        #endregion

        #region Properties

        public string DismissButtonText => GetTranslation("Dismiss");

        public bool ShowDismissButton
        {
            get => _showDismissButton;
            set => SetProperty(ref _showDismissButton, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Body
        {
            get => _body;
            set => SetProperty(ref _body, value);
        }


        public bool IsHtml
        {
            get => _isHtml;
            set => SetProperty(ref _isHtml, value);
        }

        #endregion


        #region Commands

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public ICommand DismissCommand => new MvxCommand(OnDismissCommand);

        void OnDismissCommand()
        {
            CloseView();
        }

        #endregion

        #region Private Methods


        public override void Prepare(object parameters)
        {
            // Destroy is called when the flag is already set, but the method still goes on to read
            // the parameters either way.
            if (_maintenanceService.IsInMaintenanceMode)
            {
                Destroy();
            }
            
            if (!(parameters is MaintenanceViewModelMessage maintenanceViewModelMessage)) return;
          
            _maintenanceService.IsInMaintenanceMode = true;
            UpdateView(maintenanceViewModelMessage);
        }

        void OnUpdateView(MaintenanceViewModelMessage message)
        {
            // Because the parameter is already typed, this check only filters out a null message.
            if (!(message is MaintenanceViewModelMessage maintenanceMessage)) return;

            if (maintenanceMessage.Message.MaintenanceScreenState == MaintenanceScreenState.Hide)
            {
                CloseView();
                return;
            }

            UpdateView(maintenanceMessage);
        }

        void UpdateView(MaintenanceViewModelMessage maintenanceMessage)
        {
            // Only the pre-maintenance type can be dismissed. For example, a PreMaintenance
            // message shows the button, and any other type hides it.
            ShowDismissButton = maintenanceMessage.Message.MaintenanceScreenType == MaintenanceScreenType.PreMaintenance;
            Title = maintenanceMessage.Message.Title;
            Body = maintenanceMessage.Message.Body;
            // The IsHtml extension decides whether the body is HTML; a null body yields false.
            IsHtml = Body?.IsHtml() ?? false;
            // Open HUD dialogs are hidden whenever the view content is refreshed.
            ProcessHUDService.HideAllDialogs();
        }

        public async void CloseView()
        {
            // The flag is cleared before closing, so a later Prepare sees maintenance as inactive.
            _maintenanceService.IsInMaintenanceMode = false;
            await CloseWithResult(false);
            MessengerService.Unsubscribe<MaintenanceViewModelMessage>(_updateViewToken);
        }
        #endregion
    }
}
