/*
 * Builds the education screen as three list sections in order: high school, technical training and
 * undergraduate. Each section shows either records or an add button. Data arrives through Prepare,
 * either directly or from UpdateData, which fetches history, high-school status and the
 * education-dates feature flag in parallel. Add and edit actions show a spinner, then open an
 * editor and pass it the spinner id to hide. When the editor returns true, FetchData reloads and
 * rebuilds the sections. Closing returns HasItems under EducationParameters.RequestCode.
 * _showDates and _undergraduateEducation are set while filling the list and read later by the
 * actions.
 */
namespace Express.ViewModels.Profile.Education
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Express.Services.Data.Impl.Rest;
    using Express.Core.Services.Data;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Messages.Parameters;
    using Express.Services.Dialog.Parameters;
    using MvvmCross.Commands;
    using Serilog;
    using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
    using MvvmCross.Navigation;
    using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
    using Express.CustomAttributes;
    using Models;
    using Helpers;
    using Extensions;
    using Express.MobileApi.Dto.Parameters.Settings;
    using Express.Services.Data.Impl.DtoService.Base;

    [ScreenName("Education / Training")]
    public class EducationTrainingViewModel : BaseViewModel
    {
        #region Members

        /// <summary>
        /// Used only in UpdateData to read the education-dates feature flag.
        /// </summary>
        private readonly IFeatureSettingsService _featureSettingsService;
        /// <summary>
        /// Replaced on every fill. DoUndergraduate reads it to choose the next undergraduate level.
        /// </summary>
        private IEnumerable<IEducationHistoryItem> _undergraduateEducation;
        /// <summary>
        /// Copied from EducationDatesEnabled in Prepare. It is passed to every record row and every
        /// editor, and FetchData leaves it unchanged.
        /// </summary>
        private bool _showDates;

        #endregion

        #region Constructor

        public EducationTrainingViewModel(
			IDataContext dataContext,
			ILogger logger,
			IAnalyticsService analyticsService,
			ISettingsService settingsService,
			IParameterService parameterService,
			IProcessHUDService processHUDService,
			IMvxNavigationService navigationService,
			IFeatureSettingsService featureSettingsService) 
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            _featureSettingsService = featureSettingsService;
            CloseCommand = new MvxAsyncCommand(DoClose);
            // Created once here, so Prepare and FetchData can clear the same collection and the
            // view's binding stays valid.
            EducationHistory = new ObservableCollection<ListSectionViewModel>();
        }

        #endregion

        #region Methods        

        /// <summary>
        /// Arguments other than EducationParameters change nothing, but property-change
        /// notifications are still raised.
        /// </summary>
        public override void Prepare(object eduParams)
        {
            if (eduParams is EducationParameters parameters)
            {
                // Must be set before FillEducationItems, because AddHighSchoolSection reads
                // HighSchoolValue to choose between a record and an add button.
                HighSchoolValue = GetHighSchoolValue(parameters.HighSchoolType);
                EducationHistory.Clear();
                _showDates = parameters.EducationDatesEnabled;
                if (parameters.EducationHistory != null)
                {
                    FillEducationItems(parameters.EducationHistory);
                }
            }
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// live true uses Live mode and false uses Auto for both profile requests. Only the two
        /// profile responses are checked. The feature-flag result is used as it is.
        /// </summary>
        public override async Task UpdateData(bool live = true)
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                PullToRefreshingFlag = live;
                var eduHisResponseTask = DataContext.ProfileService.GetEducationHistoryItemMethod(live ? CachedRequestMode.Live : CachedRequestMode.Auto);
                var highSchoolTask = DataContext.ProfileService.GetHighSchoolCompletionStatus(live ? CachedRequestMode.Live : CachedRequestMode.Auto);
                var educationDatesTask = _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.EducationDatesEnabled);

                await Task.WhenAll(eduHisResponseTask, highSchoolTask, educationDatesTask);

                if (!DtoExtensions.ResponsesContainValue(out Error error, eduHisResponseTask.Result, highSchoolTask.Result))
                {
                    // On failure the existing sections stay as they were, and only an error dialog
                    // is shown.
                    await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName()));
                }
                else
                {
					Prepare(new EducationParameters
					{
						EducationHistory = eduHisResponseTask.Result.Value.ToList(),
						HighSchoolType = highSchoolTask.Result.Value.HighSchoolGraducateTypes,
						EducationDatesEnabled = educationDatesTask.Result
					});
                }

                PullToRefreshingFlag = false;
            });
        }

        #region Private

        /// <summary>
        /// True when any section holds something other than an add button. For example, a
        /// high-school entry alone gives true, while three sections holding only add buttons give
        /// false. An empty section counts as having nothing, because All over no items is true.
        /// </summary>
        private bool CheckIfHasItems()
        {
            foreach (var item in EducationHistory.ToList())
            {
                if (!item.Items.All(i => i is AddEducationButtonViewModel))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The result sent back is whether any real records exist, not whether anything was
        /// changed.
        /// </summary>
        private async Task<bool> DoClose()
        {
            return await CloseWithResult(this, EducationParameters.RequestCode, HasItems);
        }

        /// <summary>
        /// Closing from outside takes the same path, so callers always get the HasItems result.
        /// </summary>
        public override async Task<bool> ExternalClose()
        {
            return await DoClose();
        }

        private async Task DoHighSchool()
        {
            var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var parameters = new EducationHighSchoolParameters
            {
                DialogToHideId = dialogId
            };

            // The editor gets the spinner id and hides the spinner itself. Only a true result
            // triggers a reload.
            var result = await ShowViewModelWithResultAndCustomParameters<EducationHighSchoolViewModel, bool>("EducationHighSchoolRequestCode", parameters);
            if (result)
            {
                await FetchData();
            }
        }

        /// <summary>
        /// Reachable only from the training add button, which appears only when there are no
        /// training records.
        /// </summary>
        private async Task DoTraining()
        {
            var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var parameters = new EducationTrainingGraduateParameters
            {
                SchoolType = SchoolType.Training,
                ProfileSectionStatus = ProfileSectionStatus.Adding,
                DialogToHideId = dialogId,
                ItemType = EducationLevel.Technical,
                ShowDates = _showDates
            };
            var result = await ShowViewModelWithResultAndCustomParameters<EducationTrainingGraduateViewModel, bool>("EducationTrainingGraduateRequestCode", parameters);
            if (result)
            {
                await FetchData();
            }
        }

        private async Task DoUndergraduate()
        {
            var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            // If an Undergraduate1 record exists, the new record becomes Undergraduate2.
            // Otherwise, including when only Undergraduate2 exists, it becomes Undergraduate1.
            var educationLevel = _undergraduateEducation.Any(g => g.ItemType == EducationLevel.Undergraduate1) 
                ? EducationLevel.Undergraduate2 
                : EducationLevel.Undergraduate1;

            var parameters = new EducationTrainingGraduateParameters
            {
                SchoolType = SchoolType.Education,
                ProfileSectionStatus = ProfileSectionStatus.Adding,
                DialogToHideId = dialogId,
                ItemType = educationLevel,
                ShowDates = _showDates
            };
            var result = await ShowViewModelWithResultAndCustomParameters<EducationTrainingGraduateViewModel, bool>("EducationTrainingGraduateRequestCode", parameters);
            if (result)
            {
                await FetchData();
            }
        }

        /// <summary>
        /// Fetches the high-school status from cache, then the history in Auto mode, one after the
        /// other. If either fails, the spinner is hidden, an error dialog is shown, and the current
        /// sections are kept. The list is cleared only after both succeed.
        /// </summary>
        private async Task FetchData()
        {
            HasConnection = true;
            var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var highSchoolResponse = await DataContext.ProfileService.GetHighSchoolCompletionStatus(CachedRequestMode.Cached);
            if (!highSchoolResponse.Succeed)
            {
                ProcessHUDService.HideDialog(dialogId);
                var errorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), highSchoolResponse.Error);
                var errorDataParameters = new AsyncErrorDialogParametersBuilder()
                    .AddError(highSchoolResponse.Error)
                    .AddInstabugErrorData(errorData);
                await ProcessHUDService.ShowDialogAsync(errorDataParameters.Build());
                return;
            }

            var result = await DataContext.ProfileService.GetEducationHistoryItemMethod(CachedRequestMode.Auto);
            if (!result.Succeed)
            {
                ProcessHUDService.HideDialog(dialogId);
                var errorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), result.Error);
                var errorDataParameters = new AsyncErrorDialogParametersBuilder()
                    .AddError(result.Error)
                    .AddInstabugErrorData(errorData);
                await ProcessHUDService.ShowDialogAsync(errorDataParameters.Build());
                return;
            }

            ProcessHUDService.HideDialog(dialogId);
            HighSchoolValue = GetHighSchoolValue(highSchoolResponse.Value.HighSchoolGraducateTypes);
            EducationHistory.Clear();
			FillEducationItems(result.Value);
        }

		/// <summary>
		/// Records whose level is neither Technical nor one of the two undergraduate levels are not
		/// shown.
		/// </summary>
		private void FillEducationItems(IEnumerable<IEducationHistoryItem> educationItems)
		{
			List<IEducationHistoryItem> historyItems = educationItems.ToList();

            List<IEducationHistoryItem> training = historyItems.FindAll(item => item.ItemType == EducationLevel.Technical);
            List<IEducationHistoryItem> undergraduateEducation = historyItems.FindAll(item => item.ItemType == EducationLevel.Undergraduate1
                || item.ItemType == EducationLevel.Undergraduate2);

            _undergraduateEducation = undergraduateEducation;

            AddHighSchoolSection(HighSchoolValue);
            AddTechnicalTrainingSection(training);
            AddUndergraduateEducationSection(undergraduateEducation);
        }

        private void AddUndergraduateEducationSection(IReadOnlyCollection<IEducationHistoryItem> undergraduateEducation)
        {
            var item = new ListSectionViewModel { Title = GetTranslation("UndergraduateGraduateSchoolMaximum") };
            foreach (var undergraduate in undergraduateEducation)
            {
                item.Items.Add(new EducationHistoryRecordViewModel(undergraduate, new MvxAsyncCommand<IEducationHistoryItem>(DoSelect), _showDates));
			}

            // Example: one record gives that record plus an add button, and two records give no
            // button.
            if (undergraduateEducation.Count < 2)
            {
                item.Items.Add(new AddEducationButtonViewModel(
                    GetTranslation("AddUndergraduateGraduateSchoolMaximum"),
                    new MvxAsyncCommand(DoUndergraduate)
                ));
            }
            EducationHistory.Add(item);
        }

        private void AddTechnicalTrainingSection(IReadOnlyCollection<IEducationHistoryItem> technicalTraining)
        {
            var item = new ListSectionViewModel { Title = GetTranslation("TechnicalTrainingMaximum") };
            // Only one training entry can be added from here. Once any exists, only the records
            // are listed.
            if (technicalTraining.Count == 0)
            {
                item.Items.Add(new AddEducationButtonViewModel(
                    GetTranslation("AddTechnicalTrainingMaximum"),
                    new MvxAsyncCommand(DoTraining)
                ));
            }
            else
            {
				foreach (var training in technicalTraining)
				{
					item.Items.Add(new EducationHistoryRecordViewModel(training, new MvxAsyncCommand<IEducationHistoryItem>(DoSelect), _showDates));
				}
			}

            EducationHistory.Add(item);
		}

		private void AddHighSchoolSection(string highSchoolEducation)
		{
			var item = new ListSectionViewModel { Title = GetTranslation("HighSchoolGED") };
			// An empty value comes from an unrecognised status in GetHighSchoolValue and shows the
			// add button.
			if (highSchoolEducation.IsNullOrEmpty())
			{
                item.Items.Add(new AddEducationButtonViewModel(
                    GetTranslation("AddHighSchoolGED"),
                    new MvxAsyncCommand(DoHighSchool)
                ));
			}
			else
			{
				item.Items.Add(new EducationHighSchoolSectionViewModel(HighSchoolValue, new MvxAsyncCommand(DoHighSchool)));
			}

			EducationHistory.Add(item);
		}        

        /// <summary>
        /// Any status other than Yes, No or GED maps to an empty string, which is treated as having
        /// no high-school record.
        /// </summary>
        private string GetHighSchoolValue(HighSchoolGraducateTypes type)
        {
            switch (type)
            {
                case HighSchoolGraducateTypes.Yes:
                    return GetTranslation("HighSchoolYesTitle");
                case HighSchoolGraducateTypes.No:
                    return GetTranslation("HighSchoolNoTitle");
                case HighSchoolGraducateTypes.GED:
                    return GetTranslation("HighSchoolGedTitle");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Opens the same editor as the add actions, but in editing mode, with the school type
        /// taken from the item's level. Exceptions from the dialog or navigation go to the shared
        /// handler.
        /// </summary>
        private async Task DoSelect(IEducationHistoryItem item)
        {
            try
            {
                var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

                var parameters = new EducationTrainingGraduateParameters
                {
                    EducationHistoryItem = item,
                    SchoolType = (item.ItemType == EducationLevel.Technical ? SchoolType.Training : SchoolType.Education),
                    ProfileSectionStatus = ProfileSectionStatus.Editing,
                    DialogToHideId = dialogId,
                    ItemType = item.ItemType,
                    ShowDates = _showDates
                };

                var result = await ShowViewModelWithResultAndCustomParameters<EducationTrainingGraduateViewModel, bool>("EducationTrainingGraduateRequestCode", parameters);
                if (result)
                {
                    await FetchData();
                }
            }
            catch (Exception vmEx)
            {
                await HandleUnhandledServiceException(vmEx);
            }
        }

        #endregion

        #endregion

        #region Properties

        public string ViewTitle => GetTranslation("EducationTraining");

        public string AddEducationTrainingAdditionalTitle => GetTranslation("IncludeAnyPastEducationOrTrainingYouHaveCompleted");

        public ObservableCollection<ListSectionViewModel> EducationHistory { get; set; }

        public ICommand CloseCommand { get; private set; }

        /// <summary>
        /// Recomputed on every read by scanning the sections, so it always reflects the current
        /// list.
        /// </summary>
        public bool HasItems => CheckIfHasItems();

        /// <summary>
        /// A translated label, or an empty string when the status is unrecognised. It is set by
        /// Prepare and FetchData.
        /// </summary>
        public string HighSchoolValue { get; private set; }

        #endregion
    }
}
