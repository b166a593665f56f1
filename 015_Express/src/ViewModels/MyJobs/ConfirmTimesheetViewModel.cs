/*
 * Shows a timesheet confirmation message with an acknowledgement toggle and returns the user's
 * decision to the caller as a bool. Prepare turns the incoming message into styled HTML. The
 * toggle command flips AcknowledgementAccepted, which also drives OKButtonEnabled. OK and Cancel
 * both close the view with a result under ConfirmTimesheetRequestCode: true for OK, false for
 * Cancel.
 */
using System.Windows.Input;

using Express.Configuration;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using Serilog;

namespace Express.ViewModels.MyJobs
{
    [ScreenName("Timesheet Confirmation")]
    public class ConfirmTimesheetViewModel : BaseViewModel
    {
        public ConfirmTimesheetViewModel(IDataContext dataContext,
                                            ILogger logger,
                                            IAnalyticsService tracker,
                                            ISettingsService settingsService,
                                            IParameterService parameterService,
                                            IProcessHUDService processHUDService,
                                            IMvxNavigationService navigationService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            // Commands are created once here and reused by every binding, each forwarding to
            // Acknowledge or the toggle.
            ToggleAcknowledgementCommand = new MvxCommand(ToggleAcknowledgement);

            CancelCommand = new MvxCommand(() => Acknowledge(false));

            OKCommand = new MvxCommand(() => Acknowledge(true));
        }

        #region Private fields
        private string _message;
        private bool _acknowledgementAccepted;
        #endregion

        #region Texts
        public string Title => GetTranslation("DigitalSignature&Acknowledgement");

        public string BackgroundTitle => GetTranslation("Timecard");

        public string AcknowledgementLabelText => GetTranslation("AcceptDigitalSignature&Acknowledgement");

        public string CancelButtonTitle => GetTranslation("Cancel");

        /// <summary>
        /// A literal, not looked up through GetTranslation like the other texts.
        /// </summary>
        public string OKButtonTitle => "OK";
        #endregion

        #region Public properties
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        public bool AcknowledgementAccepted
        {
            get
            {
                return _acknowledgementAccepted;
            }
            set
            {
                _acknowledgementAccepted = value;
                RaisePropertyChanged(nameof(AcknowledgementAccepted));
                // OKButtonEnabled mirrors this flag, so its change is raised here too; the flag
                // starts false, keeping OK disabled until the user accepts.
                RaisePropertyChanged(() => OKButtonEnabled);
            }
        }

        public bool OKButtonEnabled => _acknowledgementAccepted;

        public ICommand ToggleAcknowledgementCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand OKCommand { get; }
        #endregion


        public override void Prepare(object parameters)
        {
            // Other parameter types leave Message unset.
            if (parameters is ConfirmTimesheetParameters sidePanelParameters)
            {
                Message = HtmlStylizer.EmbbedTimesheetConfirmationMessage(sidePanelParameters.Message);
            }
        }

        #region Commands
        private void Acknowledge(bool accepted)
        {
            // The result is keyed by the request code so the caller can match it to its navigation
            // request; OK passes true and Cancel false, whatever the state of the acceptance flag.
            this.CloseWithResult(this, ConfirmTimesheetParameters.ConfirmTimesheetRequestCode, accepted);
        }

        private void ToggleAcknowledgement()
        {
            AcknowledgementAccepted = !AcknowledgementAccepted;
        }
        #endregion

    }
}
