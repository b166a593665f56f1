/*
 * Shows the applicant's list of past jobs, wrapping each work history entry in an
 * EmploymentHistoryRecordViewModel. The list is filled from the parameters given to Prepare, or
 * reloaded from the profile service through UpdateData(bool). Adding or selecting a job opens
 * AddPastJobViewModel with the stored country and a spinner id that the child screen is given to
 * hide. The list that screen returns either replaces the shown items or, when it is empty,
 * triggers a live reload. Closing sends back whether any items exist, under
 * EmploymentHistoryParameters.RequestCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Models;
using Express.Resources;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.ViewModels.Profile.PersonalInfo;
using MvvmCross.Commands;
using MvvmCross.Navigation;

using Serilog;

namespace Express.ViewModels.Profile
{
    public class EmploymentHistoryParameters
    {
        /// <summary>
        /// Key under which this screen's close result is returned; DoClose passes it together with
        /// HasItems so the caller can match the result to this screen.
        /// </summary>
        public static readonly string RequestCode = nameof(EmploymentHistoryParameters);

        /// <summary>
        /// Applicant Country Seeking Work In.
        /// </summary>
        public ICountry CountrySeekingWorkIn { get; set; }

        /// <summary>
        /// Work History.
        /// </summary>
        public IList<IWorkHistory> WorkHistory { get; set; }
    }

    [ScreenName("Employment History")]
    public class EmploymentHistoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Set in Prepare and forwarded to both the add and the edit screen opened from this list.
        /// </summary>
        private ICountry _countrySeekingWorkIn;

        public EmploymentHistoryViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService analyticsService, ISettingsService settingsService,
            IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService) : base(dataContext, logger, analyticsService, settingsService,
             parameterService, processHUDService, navigationService)

        {
            CloseCommand = new MvxAsyncCommand(DoClose);
            // The async lambdas are not awaited by these plain commands, which is why
            // DoAddEmployer and DoSelect catch their own exceptions.
            AddEmployerCommand = new MvxCommand(async () => await DoAddEmployer());
            ItemSelectedCommand = new MvxCommand<EmploymentHistoryRecordViewModel>(async record => await DoSelect(record));

            // Starts empty so HasItems can call Any before Prepare or a load has run.
            WorkHistory = new List<EmploymentHistoryRecordViewModel>();
        }

        public override void Prepare(object parameters)
        {
            // Direct cast, so parameters must be a non-null EmploymentHistoryParameters or Prepare
            // throws.
            var employementHistoryParameters = (EmploymentHistoryParameters)parameters;

            _countrySeekingWorkIn = employementHistoryParameters.CountrySeekingWorkIn;

            var workHistory = employementHistoryParameters.WorkHistory;

            UpdateData(workHistory);
        }

        private void UpdateData(IList<IWorkHistory> workHistory)
        {
            // Select is deferred, so record view models are created when the bound list or
            // HasItems enumerates the sequence; each record's WorkHistory setter raises all of
            // that record's property changes.
            WorkHistory = workHistory.Select(i => new EmploymentHistoryRecordViewModel
            {
                WorkHistory = i
            });

            // WorkHistory is an auto-property, so its change and the dependent HasItems change are
            // raised by hand here.
            RaisePropertyChanged(() => WorkHistory);
            RaisePropertyChanged(() => HasItems);
        }

        public override async Task UpdateData(bool live = false)
        {
            // live picks CachedRequestMode.Live; otherwise the cached copy may be returned.
            Response<IEnumerable<IWorkHistory>> response = await DataContext.ProfileService.GetWorkHistory(live ? CachedRequestMode.Live : CachedRequestMode.Cached);

            // On failure the error dialog is shown and the current list is left as it was.
            if (!DtoExtensions.ResponsesContainValue(out Error firstError, response))
            {
                await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(firstError, GetScreenName()),
                    String.Empty);

                return;
            }

            UpdateData(response.Value.ToList());
        }

        #region View

        /// <summary>
        /// View title.
        /// </summary>
        public string ViewTitle => GetTranslation("EmploymentHistory");

        /// <summary>
        /// Add Employer title.
        /// </summary>
        public string AddEmployerTitle => GetTranslation("AddEmployer");

        /// <summary>
        /// Title warning that none employers has been added.
        /// </summary>
        public string AddWorkHistoryTitle => GetTranslation("AddWorkHistory");

        /// <summary>
        /// Additional suggestion for addin work history.
        /// </summary>
        public string AddWorkHistoryAdditionalTitle => GetTranslation("MakeSureToIncludeEveryPastJob");

        /// <summary>
        /// Has work history items.
        /// </summary>
        public bool HasItems => WorkHistory.Any();

        /// <summary>
        /// List of work histories.
        /// </summary>
        public IEnumerable<EmploymentHistoryRecordViewModel> WorkHistory { get; set; }

        #endregion

        #region Commands

        public ICommand CloseCommand { get; }

        public ICommand AddEmployerCommand { get; }

        public ICommand ItemSelectedCommand { get; }

        /// <summary>
        /// The result is HasItems, e.g. false when the list is empty at close.
        /// </summary>
        private async Task<bool> DoClose() => await CloseWithResult(this, EmploymentHistoryParameters.RequestCode, HasItems);

        public override async Task<bool> ExternalClose() => await DoClose();

        private async Task DoAddEmployer()
        {

            try
            {

                // The spinner id goes to AddPastJobViewModel through DialogToHideId; this method
                // does not hide it itself.
                var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

                var workHistory = await ShowViewModelWithResultAndCustomParameters<AddPastJobViewModel, IEnumerable<IWorkHistory>>(AddPastJobParameter.AddPastJobRequestCode,
                    new AddPastJobParameter
                    {
                        ProfileSectionStatus = ProfileSectionStatus.Adding,
                        DialogToHideId = dialogId,
                        CountrySeekingWorkIn = _countrySeekingWorkIn
                    });

                // A null result from the add/edit screen is passed on as null and ignored.
                await CheckResultAndRefreshIfNeeded(workHistory?.ToList());
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        /// <summary>
        /// A non-empty result is shown directly without a service call; an empty but non-null list
        /// leads to a live reload so the shown list matches the service.
        /// </summary>
        private async Task CheckResultAndRefreshIfNeeded(IList<IWorkHistory> result)
        {
            if (result != null && result.Any())
            {
                UpdateData(result.ToList());
            }
            else if (result != null)
            {
                await FetchWorkHistory(true);
            }
        }

        private async Task FetchWorkHistory(bool live)
        {
            // HasConnection is set to true before each fetch.
            HasConnection = true;

            string dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            Response<IEnumerable<IWorkHistory>> response = await DataContext.ProfileService.GetWorkHistory(live ? CachedRequestMode.Live : CachedRequestMode.Cached);

            // The spinner is hidden before the response is checked, so it closes on both success
            // and failure.
            ProcessHUDService.HideDialog(dialogId);

            if (response.Succeed)
            {
                UpdateData(response.Value.ToList());

                return;
            }

            // On failure an error dialog carrying the error and the screen name is shown, and the
            // list keeps its previous items.
            InstabugErrorData instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

            AsyncErrorDialogParametersBuilder errorDialogParameters = new AsyncErrorDialogParametersBuilder().AddError(response.Error)
                .AddInstabugErrorData(instabugErrorData);

            await ProcessHUDService.ShowDialogAsync(errorDialogParameters.Build(), String.Empty);
        }

        private async Task DoSelect(EmploymentHistoryRecordViewModel record)
        {
            try
            {
                var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

                // Editing passes the selected record's own IWorkHistory, so the child screen opens
                // with that job.
                var workHistory = await ShowViewModelWithResultAndCustomParameters<AddPastJobViewModel, IEnumerable<IWorkHistory>>(AddPastJobParameter.AddPastJobRequestCode,
                    new AddPastJobParameter
                    {
                        ProfileSectionStatus = ProfileSectionStatus.Editing,
                        WorkHistory = record.WorkHistory,
                        CountrySeekingWorkIn = _countrySeekingWorkIn,
                        DialogToHideId = dialogId
                    });

                await CheckResultAndRefreshIfNeeded(workHistory?.ToList());
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        #endregion
    }
}
