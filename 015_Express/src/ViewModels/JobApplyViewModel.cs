/*
 * Abstract base for screens where users apply to selected jobs or offices. ApplyForSelectedResults
 * splits the selection by type, applies to whichever group is larger, and then refreshes data
 * according to the result. Each apply path stores its selection in the parameter service, requires
 * every office to share the first office's PrimaryLanguage, and then runs
 * CommonApplicationProcess. That process sends signed-out users to sign in and runs again after a
 * successful sign-in. For signed-in users it checks that the account's language is compatible with
 * the target, then leads through skill confirmation or entry. Helpers also build the remove
 * confirmation dialog, pick job or office ids for save or unsave actions, and start email or calls
 * with fallback dialogs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Models;
using Express.Models.Messages;
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EmploymentHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Localization.Enums;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Interfaces;
using Express.Services.Data.Impl.Rest;
using Express.Services.Facade;
using Express.Services.Dialog.Parameters;
using Express.Boilerplate.MvvmCross;
using Express.Boilerplate.Mvvm.Navigation;
using Express.Core.Services.Data;
using Express.ViewModels.Search;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;
using Express.Interfaces.Dialog;

namespace Express.ViewModels
{
    [ScreenName("Job Apply Screen")]
    public abstract class JobApplyViewModel : BaseViewModel
    {
        #region Private fields

        private readonly IAccountService _accountService;
        private readonly IProfileFacade _profileFacade;
        private readonly IContactService _contactService;
        /// <summary>
        /// Protected so derived handlers can read the id of the open remove dialog; static, so
        /// every instance and subclass shares one value.
        /// </summary>
        protected static string RemoveItemDialogId;

        #endregion

        #region Constructor

        protected JobApplyViewModel(IDataContext dataContext, IProfileFacade profileFacade,
            IAuthenticationFacade authenticationFacade,
            ILogger logger, IAnalyticsService trackerService, ISettingsService settingsService,
            IParameterService parametersService,
            IProcessHUDService processHUDService, IMvxNavigationService navigationService,
            IContactService contactService, IAccountService accountService)
            : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService,
                navigationService)
        {
            _accountService = accountService;
            _profileFacade = profileFacade;
            // Both facades are given this view model's DataContext; the authentication facade is
            // configured here but not kept.
            _profileFacade.DataContext = DataContext;
            authenticationFacade.DataContext = DataContext;
            _contactService = contactService;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Apply to a list of Offices
        /// </summary>
        /// <param name="offices">Selected Offices</param>
        protected async Task<ApplicationResult> ApplyToOffices(IEnumerable<IOffice> offices)
        {
            // The jobs key and the offices key are kept mutually exclusive, so only the current
            // selection is stored under its key.
            ParameterService.RemoveParameterForKey("ApplyingForJobs");
            ParameterService.SetParameterForKey("ApplyingToOffices", offices);
            // The first office decides the target language; an empty sequence yields null, which
            // returns None without a dialog.
            var primaryLanguage = offices.FirstOrDefault()?.PrimaryLanguage;
            if (primaryLanguage == null)
            {
                return ApplicationResult.None;
            }

            // For example, if the first office is French and another is USA, the user sees the
            // mixed-offices error and nothing is applied.
            if (!ValidateOfficesContainSameCountry(offices, primaryLanguage.Value))
            {
                await ShowIncorrectCountriesErrorPopup(GetTranslation(LocalizationConstants.Keys.YouHaveSelectedBothOffices));
                return ApplicationResult.None;
            }

            return await CommonApplicationProcess(primaryLanguage.Value, ApplyingTo.Office);
        }

        /// <summary>
        /// Apply for a list of Jobs
        /// </summary>
        /// <param name="jobs">Selected Jobs</param>
        protected async Task<ApplicationResult> ApplyForJobs(IEnumerable<IJobResponse> jobs)
        {
            ParameterService.RemoveParameterForKey("ApplyingToOffices");
            ParameterService.SetParameterForKey("ApplyingForJobs", jobs);
            // The first job's office decides the language; no jobs, or a null first office, gives
            // null and returns None.
            var primaryLanguage = jobs.Select(j => j.Office).FirstOrDefault()?.PrimaryLanguage;
            if (!primaryLanguage.HasValue)
            {
                return ApplicationResult.None;
            }

            if (!ValidateOfficesContainSameCountry(jobs.Select(j => j.Office), primaryLanguage.Value))
            {
                await ShowIncorrectCountriesErrorPopup(GetTranslation(LocalizationConstants.Keys.YouHaveSelectedBothJobs));
                return ApplicationResult.None;
            }

            return await CommonApplicationProcess(primaryLanguage.Value, ApplyingTo.Job);
        }

        /// <summary>
        /// All returns true for an empty sequence, so only a differing office makes this fail.
        /// </summary>
        private static bool ValidateOfficesContainSameCountry(IEnumerable<IOffice> offices,
            PrimaryLanguage primaryLanguage) => offices.All(o => o.PrimaryLanguage == primaryLanguage);

        private async Task ShowIncorrectCountriesErrorPopup(string message)
        {
            // Shown with an empty title, and only the message text.
            var parameters = new AsyncTitleMessageDismissDialogParameters(string.Empty, message);
            await ProcessHUDService.ShowDialogAsync(parameters);
        }

        private async Task<ApplicationResult> CommonApplicationProcess(PrimaryLanguage primaryLanguage,
            ApplyingTo applyingTo)
        {
            // Check if the user signed in
            if (_accountService.IsCurrentUserAuthenticated())
            {
                // If the response carries no value, the language is null and the mismatch check
                // below lets the application proceed.
                var userPrimaryLanguage = (await DataContext.ProfileService.GetUserPrimaryLanguage()).Value?.PrimaryLanguage;
                var errorMessageKey = ValidateAndGetErrorMessageKey(userPrimaryLanguage, primaryLanguage);
                if (errorMessageKey != null)
                {
                    await ShowIncorrectCountriesErrorPopup(GetTranslation(errorMessageKey));
                    return ApplicationResult.None;
                }

                return await EnsureSkillsIfNecessaryAndProceedWithApplication(applyingTo);
            }

            // The sign-in screen gets a login source that depends on the target type, plus the
            // target language, and returns whether sign-in succeeded.
            var signInResult = (applyingTo == ApplyingTo.Job
                ? await this.NavigateWithResultAndCustomParameters<SignInAndUpViewModel, bool>(
                    new SignInAndUpParameters
                    {
                        LoginSource = LoginSource.Applying,
                        PrimaryLanguage = primaryLanguage
                    })
                : await this.NavigateWithResultAndCustomParameters<SignInAndUpViewModel, bool>(
                    new SignInAndUpParameters
                    {
                        LoginSource = LoginSource.ApplyingToOffice,
                        PrimaryLanguage = primaryLanguage
                    }));

            // A declined or failed sign-in ends the flow with None.
            if (!signInResult)
            {
                return ApplicationResult.None;
            }

            // Runs again after sign-in, so the authenticated branch now performs the language
            // check and the skills step.
            return await CommonApplicationProcess(primaryLanguage, applyingTo);
        }

        /// <summary>
        /// Returns a translation key only for the two cross-country cases and null otherwise. For
        /// example, a USA user applying to a French office gets the US-account-applying-to-Canada
        /// key, and a French user applying to a French office gets null.
        /// </summary>
        private static string ValidateAndGetErrorMessageKey(PrimaryLanguage? userPrimaryLanguage, PrimaryLanguage primaryLanguage)
        {
            if (userPrimaryLanguage == null)
            {
                return null;
            }

            switch (userPrimaryLanguage.Value)
            {
                case PrimaryLanguage.USA
                    when primaryLanguage == PrimaryLanguage.French:
                    return LocalizationConstants.Keys.ErrorMessageUSAccountApplyingToCanada;

                case PrimaryLanguage.French
                    when primaryLanguage == PrimaryLanguage.USA:
                    return LocalizationConstants.Keys.ErrorMessageCanadianAccountApplyingToUS;
            }

            return null;
        }

        private async Task<ApplicationResult> EnsureSkillsIfNecessaryAndProceedWithApplication(ApplyingTo applyingTo)
        {
            // A failed fetch has already shown its error dialog inside GetSkills, so the flow just
            // returns None here.
            var skills = await GetSkills();

            if (!skills.Succeed)
            {
                return ApplicationResult.None;
            }

            var skillsValue = skills.Value;
            // Signed-in users with saved skills go to the confirmation screen with those skills.
            // Otherwise they go to the add-skills screen, prefilled with whatever was returned.
            if (skillsValue?.Any() == true
                && _accountService.IsCurrentUserAuthenticated())
            {
                return await this.ShowViewModelWithResultAndCustomParameters<ConfirmApplicationViewModel,
                    ApplicationResult>(
                    ConfirmApplicationViewModel.ConfirmApplicationTag,
                    new ConfirmApplicationParameters { SavedSkills = skills.Value });
            }

            // Skill add
            var result = await this.ShowViewModelWithResultAndCustomParameters<AddSkillsViewModel,
                ApplicationResult>(
                    AddSkillsViewModel.AddSkillsParameters.AddSkillsSignInAndApplyRequestCode,
                    new AddSkillsViewModel.AddSkillsParameters()
                    {
                        ViewType = AddSkillsViewModel.AddSkillsViewType.AddSkillsJobApply,
                        Skills = skills.Value.ToList(),
                    });

            // Tracks the analytics event only for office applications whose add-skills step
            // returns Success.
            if (applyingTo == ApplyingTo.Office && result == ApplicationResult.Success)
            {
                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.SkillsAddedDuringOfficeApply);
            }

            return result;
        }

        /// <summary>
        /// Shows a spinner while the facade loads skills and hides it afterwards. When the response
        /// holds no value and showErrors is true, it shows an error dialog tagged with this
        /// screen's name. The response is returned either way, so callers must check Succeed.
        /// </summary>
        private async Task<Response<IEnumerable<ISkill>>> GetSkills(bool showErrors = true)
        {
            var id = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(LocalizationConstants.Keys.Loading)));
            var skills = await _profileFacade.GetSkills();
            ProcessHUDService.HideDialog(id);

            if (!DtoExtensions.ResponsesContainValue(out var error, skills) && showErrors)
            {
                await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName()));
            }

            return skills;
        }

        /// <summary>
        /// Based on the Selected Items on the List this method Shows the Apply Office or Apply Job
        /// If only one result is selected this method executes the <see cref="onlyOneItemSelected" /> if its not null
        /// </summary>
        /// <param name="selectedResults">Selected Offices or Jobs</param>
        /// <param name="onlyOneItemSelected">Action to call if only one item is selected</param>
        public async Task ApplyForSelectedResults(
            List<ISearchResponseViewModel> selectedResults,
            Func<ISearchResponseViewModel, Task> onlyOneItemSelected = null)
        {
            // Any exception from the callback, the apply flow or the result handling goes to
            // HandleUnhandledServiceException.
            try
            {
                // Apply only if there is one item selected
                if (selectedResults.Count == 1 && onlyOneItemSelected != null)
                {
                    var selectedResult = selectedResults[0];
                    await onlyOneItemSelected(selectedResult);
                    return;
                }

                // Items of other search result types are ignored by both filters.
                var jobApply = selectedResults.OfType<JobResponseViewModel>().Select(j => j.Response).ToList();
                var officeApply = selectedResults.OfType<OfficeResponseViewModel>().Select(j => j.Response).ToList();

                // The larger group wins and the other is dropped. For example, 2 jobs and 1 office
                // apply only to the 2 jobs; a tie, including 0 and 0, goes to offices, and an
                // empty office list returns None.
                var applicationResult = jobApply.Count > officeApply.Count
                    ? await ApplyForJobs(jobApply)
                    : await ApplyToOffices(officeApply);

                await HandleApplicationResult(applicationResult);
            }
            catch (Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }
        }

        private async Task HandleApplicationResult(ApplicationResult applicationResult)
        {
            // None and Canceled leave everything as is; any other result refreshes data, and
            // BuildYourProfile also publishes a message for the Profile tab section.
            if (applicationResult == ApplicationResult.None || applicationResult == ApplicationResult.Canceled)
            {
                return;
            }
            await UpdateData();
            if (applicationResult == ApplicationResult.BuildYourProfile)
            {
                MessengerService.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Profile, false));
            }
        }

        /// <summary>
        /// Ask to the user if they want to Remove a Job or an Office
        /// </summary>
        protected void GetRemoveJobConfirmation(EventHandler confirmHandler,
            EventHandler cancellationHandler, SearchMode mode)
        {
            // The confirm option is marked destructive, and the cancellation handler is also
            // attached to the dialog itself.
            var yesRemoveOffice = new DialogOption(GetTranslation(LocalizationConstants.Keys.YesRemoveButton)) { IsDestructive = true };
            yesRemoveOffice.SelectionHandler += confirmHandler;

            var dontRemoveOffice = new DialogOption(GetTranslation(LocalizationConstants.Keys.DontRemoveButton), true);
            dontRemoveOffice.SelectionHandler += cancellationHandler;

            // Offices mode uses the office texts; any other mode uses the job texts.
            var title = mode == SearchMode.Offices ? GetTranslation(LocalizationConstants.Keys.RemoveOfficeTitle) : GetTranslation(LocalizationConstants.Keys.RemoveJobTitle);
            var description = mode == SearchMode.Offices ? GetTranslation(LocalizationConstants.Keys.RemoveOfficeDescription) : GetTranslation(LocalizationConstants.Keys.RemoveJobDescription);

            var option = new OptionsDialogParameters(title, description, new List<DialogOption> { yesRemoveOffice, dontRemoveOffice },
                cancellationHandler);
            RemoveItemDialogId = ProcessHUDService.ShowDialog(option);
        }

        /// <summary>
        /// Jobs flagged YouRemoved are always excluded. With saveAction true, the result lists jobs
        /// not yet saved; with false, it lists saved jobs. For example, saved job A and unsaved job
        /// B give [B] when saving and [A] otherwise.
        /// </summary>
        protected static List<int> GetReadyToActionJobIds(IEnumerable<ISearchResponseViewModel> selectedResults, bool saveAction = false)
        {
            var selectedJobs = selectedResults.OfType<JobResponseViewModel>().Where(x => !x.JobState.HasFlag(TrackedJobStatus.YouRemoved));

            return saveAction
                ? selectedJobs.Where(x => !x.JobState.HasFlag(TrackedJobStatus.Saved)).Select(x => x.Response.Id).ToList()
                : selectedJobs.Where(x => x.JobState.HasFlag(TrackedJobStatus.Saved)).Select(x => x.Response.Id).ToList();
        }

        /// <summary>
        /// Same rules as GetReadyToActionJobIds, applied to offices and returning their SiteCtlNum
        /// values.
        /// </summary>
        protected static List<int> FilterSelectedOfficesId(IEnumerable<ISearchResponseViewModel> selectedResults, bool saveAction = false)
        {
            var selectedOffices = selectedResults.OfType<OfficeResponseViewModel>().Where(x => !x.OfficeStatus.HasFlag(TrackedOfficeStatus.YouRemoved));

            return saveAction
                ? selectedOffices.Where(x => !x.OfficeStatus.HasFlag(TrackedOfficeStatus.Saved)).Select(x => x.Response.SiteCtlNum).ToList()
                : selectedOffices.Where(x => x.OfficeStatus.HasFlag(TrackedOfficeStatus.Saved)).Select(x => x.Response.SiteCtlNum).ToList();
        }

        protected async Task SendEmailAndShowDialogIfEmailNotAvailable(string email, string subject = null)
        {

            // Each failure status maps to its own dismiss dialog; success, and any status not
            // listed, shows nothing.
            var sendResult = _contactService.SendEmail(email, subject);
            switch (sendResult)
            {
                case SendEmailStatus.NoPhoneOrEmailMessage:
                    var emailTitle = GetTranslation(LocalizationConstants.Keys.OfficeEmailAddress);
                    var emailMessage = GetTranslation(LocalizationConstants.Keys.OfficeEmailAddressMessage);
                    var noEmailParameters = new AsyncTitleMessageDismissDialogParameters(emailTitle, emailMessage);
                    await ProcessHUDService.ShowDialogAsync(noEmailParameters);
                    break;
                case SendEmailStatus.EmailNotSupported:
                    var setupAnEmailAccountTitle = GetTranslation(LocalizationConstants.Keys.SetupAnEmailAccount);
                    var setupAnEmailAccountBody = GetTranslation(LocalizationConstants.Keys.SetupAnEmailAccountBody);
                    var setupAnEmailAccountParameters = new AsyncTitleMessageDismissDialogParameters(setupAnEmailAccountTitle, setupAnEmailAccountBody);
                    await ProcessHUDService.ShowDialogAsync(setupAnEmailAccountParameters);
                    break;
                case SendEmailStatus.EmailHasBeenSentSuccessfully:
                    break;
            }
        }

        protected async Task PerformCallAndShowDialogIfPhoneNotAvailable(string phone)
        {
            // A false result from the contact service shows the office phone number dialog.
            if (!_contactService.CallPhoneNumber(phone))
            {
                var title = GetTranslation(LocalizationConstants.Keys.OfficePhoneNumber);
                var message = GetTranslation(LocalizationConstants.Keys.OfficePhoneNumberMessage);
                var noEmailParameters = new AsyncTitleMessageDismissDialogParameters(title, message);
                await ProcessHUDService.ShowDialogAsync(noEmailParameters);
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Chooses the sign-in login source, and whether the skills-added analytics event is
        /// tracked.
        /// </summary>
        private enum ApplyingTo
        {
            Office = 0,
            Job = 1
        }

        #endregion
    }
}
