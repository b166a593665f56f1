/*
 * Lists the years a user can open either pay statements or W2 forms for. Prepare picks the view
 * type and builds the year items from the years passed in, and UpdateData rebuilds them from a
 * live request. A pay statement year loads that year's checks and opens a per-year screen, closing
 * this one if that screen returns true. A W2 year calls ShowW2File. A feature settings message
 * closes the screen when the matching feature is switched off. The title and the analytics screen
 * name both follow the view type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.Services;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Support;
using Express.ViewModels.Profile;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Extensions;

namespace Express.ViewModels.PayStatements
{
    [ScreenName("RuntimeDefined")]
    public class YearSelectionViewModel : ProfileBaseViewModel, IRuntimeDefinableScreenName
    {
        /// <summary>
        /// Until Prepare sets it this holds the enum default, PayStatements.
        /// </summary>
        private YearSelectionViewType _viewType;

        /// <summary>
        /// Only W2 selects the W2 title. PayStatements and LastPayStatements both use the
        /// PayStatements text.
        /// </summary>
        public string ViewTitle => GetTranslation(_viewType == YearSelectionViewType.W2 ? "W2" : "PayStatements");
        public string RuntimeDefinedScreenName => ViewTitle;
        /// <summary>
        /// Replaced with a new list each time the items are built, not modified in place.
        /// </summary>
        public IList<ListItemViewModel> Years { get; private set; }
        public ICommand GoBackCommand { get; }
        public string DocumentPasswordHintText => GetTranslation("ThePasswordToOpenEachOfYourForms");
        public bool DocumentPasswordHintVisible => _viewType == YearSelectionViewType.W2;

        public YearSelectionViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService, IProcessHUDService processHUDService,
            IMvxNavigationService navigationService, IConnectivityService connectivityService,
            IDeviceSettingsService deviceSettingsService, IShareService shareService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService, connectivityService, deviceSettingsService, shareService)
        {
            GoBackCommand = new MvxCommand(GoBack);
        }

        private async Task SelectPayStatements(int year)
        {
            try
            {
                // The spinner stays up while the year's checks are fetched from cache.
                var hudId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var result = await DataContext.StatementsService.GetYearChecks(year, CachedRequestMode.Cached).ConfigureAwait(true);
                ProcessHUDService.HideDialog(hudId);

                // A null or empty result shows an error dialog built from result.Error instead of
                // opening the year.
                if (result.Value != null && result.Value.Any())
                {
                    var parameters = new PayStatementsForYearParameters()
                    {
                        ViewType = _viewType,
                        PayStatements = result.Value.Select(check => new PayStatement(check)),
                        SelectedYear = year
                    };

                    // A true result from the per-year screen closes this screen with true under
                    // its own request code, passing the outcome on to whoever opened it.
                    var paystatements = await ShowViewModelWithResultAndCustomParameters<PayStatementsForYearViewModel, bool>(PayStatementsForYearParameters.RequestCode, parameters).ConfigureAwait(true);
                    if (paystatements)
                    {
                        CloseWithResult(this, YearSelectionParameters.RequestCode, true);
                    }
                }
                else
                {
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), result.Error);
                    var builder = new AsyncErrorDialogParametersBuilder().AddError(result.Error)
                        .AddInstabugErrorData(instabugErrorData);
                    await ProcessHUDService.ShowDialogAsync(builder.Build()).ConfigureAwait(true);
                }
            }
            catch (System.Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        public override async Task UpdateData(bool firstAppearance = false)
        {
            // Asks for live data rather than the cache.
            var response = await DataContext.StatementsService.GetYearsPaid(CachedRequestMode.Live).ConfigureAwait(true);
            // On error a dialog is shown and the current items stay as they are. On success the
            // list is rebuilt for the current view type.
            if (!DtoExtensions.ResponsesContainValue(out var error, response))
            {
                await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName())).ConfigureAwait(true);
            }
            else
            {
                PrepareListItems(response.Value);
            }
        }

        /// <summary>
        /// Only a successful settings fetch is checked. The feature tested is ProfileW2Forms for W2
        /// and ProfilePayStatements otherwise. An inactive feature shows an OK dialog and then
        /// closes the screen with true.
        /// </summary>
        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            if (message.IsFeatureSettingGetSuccessfully)
            {
                var featureSettingType = _viewType == YearSelectionViewType.W2 ? FeatureSettingType.ProfileW2Forms : FeatureSettingType.ProfilePayStatements;
                if (!message.FeatureSettingsResponse.IsFeatureSettingActive(featureSettingType))
                {
                    await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("ThisFeatureLockedOut"))).ConfigureAwait(true);
                    CloseWithResult(this, YearSelectionParameters.RequestCode, true);
                }
            }
        }

        public override void Prepare(object parameters)
        {
            // Wrong parameter types or a missing year list return early, leaving the view type and
            // Years unchanged.
            if (!(parameters is YearSelectionParameters yearSelectionParameters) ||
                yearSelectionParameters.YearsPaid?.Years == null) return;

            _viewType = yearSelectionParameters.ViewType;

            PrepareListItems(yearSelectionParameters.YearsPaid);
        }

        private void PrepareListItems(IYearsPaid yearsPaid)
        {
            // LastPayStatements reaches the default branch, so Years is not built for it.
            switch (_viewType)
            {
                case YearSelectionViewType.PayStatements:
                    PayStatementsListAction(yearsPaid);
                    break;
                case YearSelectionViewType.W2:
                    W2ListAction(yearsPaid);
                    break;
				default:
					//No default action needed
					break;
            }
        }

        private void W2ListAction(IYearsPaid yearPaid)
        {
            Years = new List<ListItemViewModel>();
            // Years after MaxW2Year are excluded, newest first, then capped. With years 2019,
            // 2021, 2022 and 2023, MaxW2Year 2022 and a limit of 2, the list is 2022 and 2021.
            var yearTake = yearPaid.Years.Where(y => y <= yearPaid.MaxW2Year).OrderByDescending(y => y).Take(PayStatementsConfiguration.W2YearsPaidLimit);
            foreach (var year in yearTake)
            {
                Years.Add(new ListItemViewModel
                {
                    Title = year.ToString(),
                    SelectionCommand = new MvxAsyncCommand(() => ShowW2File(year, year.ToString())),
                    Indicator = ListItemIndicator.Details,
                    CanSelect = true
                });
            }
        }

        private void PayStatementsListAction(IYearsPaid yearPaid)
        {
            Years = new List<ListItemViewModel>();
            // No MaxW2Year filter applies here: all paid years are taken, newest first, up to
            // YearsPaidLimit.
            var yearTake = yearPaid.Years.OrderByDescending(y => y).Take(PayStatementsConfiguration.YearsPaidLimit);
            foreach (var year in yearTake)
            {
                Years.Add(new ListItemViewModel
                {
                    Title = year.ToString(), SelectionCommand = new MvxAsyncCommand(() => SelectPayStatements(year)),
                    Indicator = ListItemIndicator.Details, CanSelect = true
                });
            }
        }

        private void GoBack()
        {
            _navigationService.Close(this);
        }

        public enum YearSelectionViewType
        {
            PayStatements,
            LastPayStatements,
            W2
        }

        public class YearSelectionParameters
        {
            /// <summary>
            /// Used both when opening this screen and in CloseWithResult, so the caller can match
            /// the returned result.
            /// </summary>
            public static readonly string RequestCode = "YearSelectionParameters";

            public YearSelectionViewType ViewType { get; set; }
            public IYearsPaid YearsPaid { get; set; }
        }
    }
}
