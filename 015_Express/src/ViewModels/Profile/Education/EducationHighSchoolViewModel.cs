/*
 * Edits the applicant's high school completion answer: UpdateData loads the stored value into
 * HighSchoolState, the Yes, No and GED commands toggle it, and the save command writes it back
 * through the profile service. HighSchoolState is the one piece of shared state, and its setter
 * also refreshes IsSaveEnabled, so saving is offered once an answer other than Undefined is
 * chosen. A successful save shows a confirmation and closes with result true under the high school
 * request code. The close command closes with false under the same code.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Sections;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.Models;
using Express.Resources;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;
using Express.Services.Analytics;
using Express.Utilities;
using Express.Extensions;

namespace Express.ViewModels.Profile.Education
{
    [ScreenName(viewModelName: "High School / GED")]
    public class EducationHighSchoolViewModel : SaveProfileInfoBaseViewModel
    {
        public EducationHighSchoolViewModel
        (
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IAccountService accountService
        )
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService, accountService)
        {
            CloseCommand = new MvxCommand(DoClose);
            YesCommand = new MvxCommand(DoYes);
            NoCommand = new MvxCommand(DoNo);
            GedCommand = new MvxCommand(DoGED);
            SaveEducationCommand = new MvxAsyncCommand(DoSaveEducation);
        }

        #region Override Methods
        /// <summary>
        /// Any exception from loading is handed to the base handler instead of reaching the caller;
        /// the live flag defaults to true here, while FetchData's own default is false.
        /// </summary>
        public override async Task UpdateData(bool live = true)
        {
            try
            {
                await FetchData(live);
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }
        #endregion

        #region Binding Properties
        public string ViewTitle => GetTranslation(key: "HighSchoolGED");
        public string AreYouGraduateTitle => GetTranslation(key: "AreYouAHighSchoolGraduate");
        public string YesTitle => GetTranslation(key: "HighSchoolYesTitle");
        public string NoTitle => GetTranslation(key: "HighSchoolNoTitle");
        public string GedTitle => GetTranslation(key: "HighSchoolGedTitle");
        public string SaveTitle => GetTranslation(key: "Save");

        /// <summary>
        /// The backing field for the chosen answer; the save and toggle methods read it directly
        /// instead of going through the property getter.
        /// </summary>
        private HighSchoolGraducateTypes _highSchoolState;
        public HighSchoolGraducateTypes HighSchoolState
        {
            get { return _highSchoolState; }
            set
            {
                _highSchoolState = value;
                RaisePropertyChanged(() => HighSchoolState);
                // IsSaveEnabled is computed and has no setter of its own, so its notification has
                // to be raised here whenever the state changes.
                RaisePropertyChanged(() => IsSaveEnabled);
            }
        }

        public ICommand CloseCommand { get; private set; }

        public ICommand SaveEducationCommand { get; private set; }

        public ICommand YesCommand { get; private set; }

        public ICommand NoCommand { get; private set; }

        public ICommand GedCommand { get; private set; }

        /// <summary>
        /// Example: from Undefined, DoYes sets Yes and this becomes true; pressing Yes again
        /// returns the state to Undefined and disables saving.
        /// </summary>
        public bool IsSaveEnabled => HighSchoolState != HighSchoolGraducateTypes.Undefined;

        #endregion

        #region private methods
        /// <summary>
        /// Shows a loading spinner and asks the profile service for the completion status in live
        /// or cached mode. It then either copies the returned type into HighSchoolState or shows
        /// the standard error dialog for the failed response.
        /// </summary>
        private async Task FetchData(bool live = false)
        {
            var id = ProcessHUDService
                .ShowDialog(new SpinnerDialogParameters(GetTranslation(key: "Loading")));

            Response<ICompletedHighSchool> item;
            try
            {
                item = await DataContext.ProfileService.GetHighSchoolCompletionStatus(
                    live ? CachedRequestMode.Live : CachedRequestMode.Cached);
            }
            finally
            {
                // Also hidden when the fetch throws, before the caller's handler runs.
                ProcessHUDService.HideDialog(id);
            }

            if (item.Succeed)
            {
                HighSchoolState = item.Value.HighSchoolGraducateTypes;
            }
            else
            {
                await ShowStandardErrorDialog(item);
            }
        }

        /// <summary>
        /// Closes without saving and reports false under the high school request code.
        /// </summary>
        private void DoClose()
        {
            this.CloseWithResult(this, EducationHighSchoolParameters.EducationHighSchoolRequestCode, false);
        }

        private async Task DoSaveEducation()
        {
            // Stays null until the spinner is shown, so an exception thrown before that point
            // passes null to HideDialog in the catch block.
            string id = null;
            try
            {
                // When the credential check returns false, the screen is closed through the
                // navigation service with no result, and nothing is saved.
                if (!await EnsureNewUserCredentials())
                {
                    await _navigationService.Close(this);
                    return;
                }

                id = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(key: "Saving")));

                // Sends the backing field's current value, which FetchData and the toggle commands
                // set through HighSchoolState.
                var response = await DataContext.ProfileService.SaveHighSchoolCompletionMethod(new CompletedHighSchoolParams
                {
                    HighSchoolGraducateTypes = _highSchoolState
                });

                // The spinner is hidden before either the confirmation or the error dialog is
                // shown.
                ProcessHUDService.HideDialog(id);

                if (response.Succeed)
                {
                    // The screen closes only after the awaited Saved dialog task completes.
                    await ProcessHUDService.ShowDialogAsync(
                        new AsyncOkDialogParameters(this.GetTranslation(key: "Saved")));

                    this.CloseWithResult(this, EducationHighSchoolParameters.EducationHighSchoolRequestCode, true);
                }
                else
                {
                    await ShowStandardErrorDialog(response);
                }

            }
            catch (Exception ex)
            {
                // A save that throws leaves no saving spinner open.
                ProcessHUDService.HideDialog(id);
                HandleUnhandledServiceException(ex);
            }
        }

        /// <summary>
        /// Acts as a toggle: pressing it while Yes is selected clears the answer to Undefined, and
        /// otherwise it selects Yes, replacing No or GED.
        /// </summary>
        private void DoYes()
        {
            HighSchoolState = _highSchoolState == HighSchoolGraducateTypes.Yes 
                ? HighSchoolGraducateTypes.Undefined
                : HighSchoolGraducateTypes.Yes;
        }

        /// <summary>
        /// Uses the same toggle rule as DoYes, applied to No.
        /// </summary>
        private void DoNo()
        {
            HighSchoolState = _highSchoolState == HighSchoolGraducateTypes.No 
                ? HighSchoolGraducateTypes.Undefined 
                : HighSchoolGraducateTypes.No;
        }

        /// <summary>
        /// Uses the same toggle rule as DoYes, applied to GED.
        /// </summary>
        private void DoGED()
        {
            HighSchoolState = _highSchoolState == HighSchoolGraducateTypes.GED 
                ? HighSchoolGraducateTypes.Undefined 
                : HighSchoolGraducateTypes.GED;
        }
        #endregion
    }
}
