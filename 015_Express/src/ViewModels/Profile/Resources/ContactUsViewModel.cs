/*
 * Shows headquarters contact details read from a bundled JSON resource and lets the user email or
 * call that office. InitFromBundle deserializes the resource into _mainOffice, which the address
 * and phone properties and both commands read. If deserialization fails, the error is logged and
 * _mainOffice stays null. The email command passes the office address to the contact service and
 * turns two of its statuses into dialogs, while the call command passes the office phone number.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.Models.Office;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.Resources;
using Express.Services.Dialog.Parameters;
using Express.Services.Support;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Profile.Resources
{
    [ScreenName(viewModelName: "Contact Us")]
    public class ContactUsViewModel : BaseViewModel
    {
        private readonly IContactService _contactService;

        private readonly ISerializer _serializer;

        /// <summary>
        /// Null until InitFromBundle deserializes it, and still null if that fails; HqAddress and
        /// HqPhoneString read it without a null check, while the commands use ?. and pass null on.
        /// </summary>
        private IOffice _mainOffice;

        public ContactUsViewModel(
            IDataContext dataContext, 
            ILogger logger, 
            IAnalyticsService tracker, 
            ISettingsService settingsService, 
            IParameterService parameterService, 
            IProcessHUDService processHUDService, 
            IMvxNavigationService navigationService,
            IContactService contactService,
            ISerializer serializer) 
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _contactService = contactService;
            _serializer = serializer;
        }

        #region Binding properties
        public string Title => GetTranslation("ContactUs");

        public string HqTitle => GetTranslation("ExpressEmploymentProfessionalsInternationalHeadquarters");

        /// <summary>
        /// The two address lines are joined with the platform newline, so the address displays on
        /// two lines.
        /// </summary>
        public string HqAddress => _mainOffice.AddressLine1 + Environment.NewLine + _mainOffice.AddressLine2;

        public string HqPhoneString => GetTranslation("Phone") + ": " + _mainOffice.OfficePhone;

        public string EmailUsButtonTitle => GetTranslation("EmailUs").ToUpper();

        public string CallUsButtonTitle => GetTranslation("CallUs").ToUpper();

        /// <summary>
        /// Each read of these command properties builds a new command instance instead of returning
        /// a stored one.
        /// </summary>
        public ICommand GoBackCommand => new MvxCommand(GoBack);

        public ICommand EmailUsCommand => new MvxAsyncCommand(EmailUs);

        public ICommand CallUsCommand => new MvxCommand(CallUs);
        #endregion

        #region Override methods
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            var textData = JsonResources.MainOffice;

            try
            {
                _mainOffice = _serializer.Deserialize<Office>(textData);
            }
            catch(Exception ex)
            {
                Logger.Error($"Can't deserialize {textData} to {typeof(Office).Name} -- {ex.Message}");
            }
        }
        #endregion

        #region Binding methods
        private void GoBack()
        {
            _navigationService
                .Close(this);
        }

        private async Task EmailUs()
        {
            var status = _contactService.SendEmail(_mainOffice?.EmailAddress);

            // NoPhoneOrEmailMessage shows a dialog titled with that translation and no body, and
            // EmailNotSupported shows the set-up-an-email-account title and body. A successful
            // send, or any other status, shows nothing.
            switch (status)
            {
                case SendEmailStatus.NoPhoneOrEmailMessage:
                    await ProcessHUDService.ShowDialogAsync(
                        new AsyncTitleMessageDismissDialogParameters(this.GetTranslation(key: "NoPhoneOrEmailMessage"), null));
                    break;
                case SendEmailStatus.EmailNotSupported:
                    await ProcessHUDService.ShowDialogAsync(
                        new AsyncTitleMessageDismissDialogParameters(this.GetTranslation(key: "SetupAnEmailAccount"),
                            this.GetTranslation(key: "SetupAnEmailAccountBody")));
                    break;
                case SendEmailStatus.EmailHasBeenSentSuccessfully:
                    break;
                default:
                    break;
            }
        }

        private void CallUs()
        {
            // With no office loaded, a null number is passed to the contact service.
            _contactService.CallPhoneNumber(_mainOffice?.OfficePhone);
        }
        #endregion
    }
}
