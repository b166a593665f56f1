/*
 * View model for a screen that shows an office's interview details: a bulleted list of what to
 * bring, the office address and hours, and actions to call, email or schedule an interview.
 * Prepare must run first with InterviewDetailsParameters, because it stores the office that every
 * office-derived property and command reads, and sets whether the schedule button is visible. The
 * call and email commands hand the contact service and office to JobsService and show a dialog
 * when that returns false. Scheduling opens an options dialog and keeps its id in a static field,
 * so the confirmation and cancellation handlers can close it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Localization.Enums;
using Express.Boilerplate.Mvvm.Navigation;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels
{
    [ScreenName("Interview Details")]
    public class InterviewDetailsViewModel : BaseViewModel
    {
        #region Private fields

        private readonly IContactService _contactService;

        private IOffice _office;
        private bool _scheduleInterviewButtonVisible;
        /// <summary>
        /// Static, so all instances share one value, and the last schedule dialog opened by any
        /// instance overwrites it.
        /// </summary>
        private static string _scheduleInterviewDialogId;

        /// <summary>
        /// The five spaces placed between each bullet and its item text in
        /// InterviewDescriptionValue.
        /// </summary>
        private readonly string _indentation = new string(' ', 5);

        #endregion

        #region Constructor

        public InterviewDetailsViewModel(IDataContext dataContext, ILogger logger,
            IAnalyticsService analyticsService,
            IParameterService parameterService, ISettingsService settingsService, IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IContactService contactService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService,
                navigationService)
        {
            _contactService = contactService;

            BackCommand = new MvxCommand(DoBack);
            CallCommand = new MvxAsyncCommand(DoCall);
            EmailCommand = new MvxAsyncCommand(DoEmail);
            BottomActionCommand = new MvxCommand(DoCallToScheduleAnInterview);
        }

        #endregion

        #region Public properties

        public string ViewTitle => GetTranslation(LocalizationConstants.Keys.InterviewDetails);
        /// <summary>
        /// Splits the translated text on '|' and prefixes every segment with a bullet, so "A|B"
        /// becomes "•     A", a newline, then "•     B"; text without '|' yields one bullet line.
        /// </summary>
        public string InterviewDescriptionValue => "•" + _indentation + string.Join("\n•" + _indentation, GetTranslation(LocalizationConstants.Keys.InterviewItemsToBring).Split('|'));
        public string InterviewDescriptionTitle => GetTranslation(LocalizationConstants.Keys.WhatToBringToYourInterview);

        public string ExpressEmployeeText => GetTranslation(LocalizationConstants.Keys.ExpressEmployeeInterviewQuestionsText);
        public string ExpressEmployeeSubscript => GetTranslation(LocalizationConstants.Keys.ExpressEmployeeSubscript);

        /// <summary>
        /// These office properties read _office directly, so they depend on Prepare having set it
        /// from InterviewDetailsParameters.
        /// </summary>
        public string ExpressOfficeTitle => _office.OfficeName;
        /// <summary>
        /// The three address lines are joined with single spaces whether or not each one has
        /// content.
        /// </summary>
        public string ExpressOfficeAddress => _office.AddressLine1 + " " + _office.AddressLine2 + " " + _office.AddressLine3;
        public string ExpressOfficeCity => _office.CityName + ", " + _office.StateAbbr + " " + _office.PostalCode;
        public string ExpressOfficePhoneNumber => _office.OfficePhone;
        public string ExpressOfficeHours => _office.OpeningHours;

        public string EmailTitle => GetTranslation(LocalizationConstants.Keys.EmailUs);
        public string CallTitle => GetTranslation(LocalizationConstants.Keys.CallUs);

        /// <summary>
        /// Hours are shown only when OpeningHours is neither null nor empty.
        /// </summary>
        public bool HasOpeningHours => !string.IsNullOrEmpty(ExpressOfficeHours);
        public string ContactHoursTitle => ExpressOfficeHours;

        public string BottomActionTitle => GetTranslation(LocalizationConstants.Keys.CallToScheduleAnInterview);

        public bool ScheduleInterviewButtonVisible
        {
            get => _scheduleInterviewButtonVisible;
            set
            {
                _scheduleInterviewButtonVisible = value;
                // Raises the change notification so a bound view updates the button's visibility;
                // Prepare sets the value through this setter.
                RaisePropertyChanged(() => ScheduleInterviewButtonVisible);
            }
        }

        #endregion

        #region Commands

        public ICommand BackCommand { get; }

        public ICommand CallCommand { get; }

        public ICommand EmailCommand { get; }

        public ICommand BottomActionCommand { get; }

        #endregion

        #region Overriden methods

        public override void Prepare(object parameters)
        {
            // Any other parameter type leaves _office unset and the schedule button hidden, since
            // the bool defaults to false.
            if (parameters is InterviewDetailsParameters p)
            {
                _office = p.Office;
                ScheduleInterviewButtonVisible = p.CanScheduleInterview;
            }
        }

        #endregion

        #region Command methods

        private void DoBack()
        {
            _navigationService.Close(this);
        }

        private async Task DoCall()
        {
            // A false result from JobsService means the call was not placed, and an error dialog
            // titled with the no-phone-or-email text is shown instead.
            if (!DataContext.JobsService.CallOfficeForInterview(_contactService, _office))
            {
                var parameters =
                    new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation(LocalizationConstants.Keys.NoPhoneOrEmailMessage))
                        .Build();
                await ProcessHUDService.ShowDialogAsync(parameters);
            }
        }

        private async Task DoEmail()
        {
            // When the mail attempt returns false, the user is told to set up an email account.
            if (!DataContext.JobsService.MailOfficeForInterview(_contactService, _office))
            {
                var parameters = new AsyncTitleMessageDismissDialogParameters(GetTranslation(LocalizationConstants.Keys.SetupAnEmailAccount), GetTranslation(LocalizationConstants.Keys.SetupAnEmailAccountBody));
                await ProcessHUDService.ShowDialogAsync(parameters);
            }
        }

        private void DoCallToScheduleAnInterview()
        {
            // The confirm option calls the office, and the cancel option only closes the dialog;
            // the cancel handler is also passed as the dialog-level handler below.
            var yesCallOfficeButton = new DialogOption(GetTranslation(LocalizationConstants.Keys.ScheduleInterviewCallOfficeButton));
            yesCallOfficeButton.SelectionHandler += OptionsDialog_Confirmation;

            var cancelButton = new DialogOption(GetTranslation(LocalizationConstants.Keys.ScheduleInterviewCancelButton), true);
            cancelButton.SelectionHandler += OptionsDialog_Cancelation;

            var option = new OptionsDialogParameters(
                GetTranslation(LocalizationConstants.Keys.ScheduleInterviewTitle),
                string.Format(GetTranslation(LocalizationConstants.Keys.ScheduleInterviewDescription), _office.OfficeName),
                new List<DialogOption> { yesCallOfficeButton, cancelButton }, OptionsDialog_Cancelation);
            // The returned id is stored so either handler can hide this dialog later.
            _scheduleInterviewDialogId = ProcessHUDService.ShowDialog(option);
        }

        /// <summary>
        /// Event-handler signature, so the method is async void and nothing awaits the dialog it
        /// may show.
        /// </summary>
        private async void OptionsDialog_Confirmation(object sender, EventArgs args)
        {
            // Hides the options dialog before the call attempt; a null id is passed as an empty
            // string.
            ProcessHUDService.HideDialog(_scheduleInterviewDialogId ?? string.Empty);
            if (!DataContext.JobsService.CallOfficeForInterview(_contactService, _office))
            {
                // Same failure handling as DoCall, built directly as an error-type dialog.
                await ProcessHUDService.ShowDialogAsync(
                    new AsyncDialogParameters
                    {
                        Title = GetTranslation(LocalizationConstants.Keys.NoPhoneOrEmailMessage),
                        Type = DialogState.Error
                    });
            }
        }

        private void OptionsDialog_Cancelation(object sender, EventArgs args)
        {
            // Closes the schedule dialog, both for the cancel option and for dismissal of the
            // dialog.
            ProcessHUDService.HideDialog(_scheduleInterviewDialogId);
        }
        #endregion
    }
}
