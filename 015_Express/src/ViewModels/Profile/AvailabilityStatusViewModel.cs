/*
 * Lets the user mark themself available today and/or tomorrow and, when there is more than one
 * office entry, choose which offices to notify, then saves the choice through the profile service.
 * Entries arrive through Prepare or a live UpdateData fetch. The DatesAvailable setter derives the
 * two day toggles from those entries and keeps its own DateAvailableDto list. Day toggles and
 * office check boxes mark the model as modified and re-notify the bound state. Save builds the
 * request in CreateUpdateDatesAvailableParams, and a success closes the screen with true under
 * AvailabilityStatusParameters.RequestCode, as a feature lockout also does.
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
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Models;
using Express.Resources;
using Express.Services;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Profile
{
    public static class AvailabilityStatusParameters
    {
        public static readonly string RequestCode = "AvailabilityStatusParameters";
    }

    [ScreenName("Availability Status")]
    public class AvailabilityStatusViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by the first user action and never cleared, so Save stays unavailable until the user
        /// changes something.
        /// </summary>
        private bool _modified;
        /// <summary>
        /// Working list edited by SelectOffice; an entry counts as a selected office when either
        /// its Today or its Tomorrow flag is set.
        /// </summary>
        private List<DateAvailableDto> _datesAvailable;
        private bool _isTodaySelected;
        private bool _isTomorrowSelected;

        public bool SaveAvailable => IsSaveAvailable();

        public AvailabilityStatusViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService analyticsService,
            ISettingsService settingsService, IParameterService parameterService, IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            GoBackCommand = new MvxCommand(GoBack);
            // Whether the Save command can run follows SaveAvailable.
            SaveCommand = new MvxAsyncCommand(Save, () => SaveAvailable);
            SelectTodayCommand = new MvxCommand(SelectToday);
            SelectTomorrowCommand = new MvxCommand(SelectTomorrow);
        }

        #region Private implementation

        /// <summary>
        /// Save needs a user change, at least one day toggle on, and either a single entry or at
        /// least one checked office; for example two unchecked offices with Today on give false,
        /// and checking one office makes it true.
        /// </summary>
        private bool IsSaveAvailable()
        {
            var isTodayOrTomorrowSelected = IsTodaySelected || IsTomorrowSelected;
            var isAnyOfficeTodayOrTomorrow = DatesAvailable.Any(d => d.Today || d.Tomorrow);
            var hasOnlyOneTimeOption = DatesAvailable.Count() == 1;

            return _modified && isTodayOrTomorrowSelected && (hasOnlyOneTimeOption || isAnyOfficeTodayOrTomorrow);
        }

        private void UserHasModifiedAvailability()
        {
            if (_modified) return;

            _modified = true;
        }

        #endregion

        #region BaseViewModel

        public override void Prepare(object parameters)
        {
            // Expects a List<IDateAvailable>; the setter converts it and derives the day toggles.
            DatesAvailable = parameters as List<IDateAvailable>;
            RefreshSaveButtonAvailability();
        }

        public override async Task UpdateData(bool live = false)
        {
            // Always requests live data, whatever the live argument is.
            var datesAvailable =
                await DataContext.ProfileService.GetDatesAvailable(CachedRequestMode.Live);

            // A failed or empty response keeps the current entries.
            if (datesAvailable.Succeed && datesAvailable.Value != null)
            {
                DatesAvailable = datesAvailable.Value;
                RefreshSaveButtonAvailability();
            }
        }

        private void RefreshSaveButtonAvailability()
        {
            RaisePropertyChanged(() => SaveAvailable);
        }

        /// <summary>
        /// Runs when feature settings arrive; if the fetch succeeded and the availability status
        /// feature is inactive, the user is told it is locked out and the screen closes with true.
        /// </summary>
        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            if (!message.IsFeatureSettingGetSuccessfully) return;
            if (message.FeatureSettingsResponse.IsFeatureSettingActive(FeatureSettingType.ProfileAvailabilityStatus)) return;

            await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("ThisFeatureLockedOut")));
            this.CloseWithResult(this, AvailabilityStatusParameters.RequestCode, true);
        }

        #endregion

        #region ViewModel properties

        public string ViewTitle => GetTranslation("AvailabilityStatus");
        public string SelectDaysLabelTitle => GetTranslation("SelectDaysToMarkYourselfAvailable");
        public string SelectOfficesLabelTitle => GetTranslation("SelectOfficesToNotify");
        public string SaveButtonTitle => GetTranslation("Save");

        public ICommand GoBackCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand SelectTodayCommand { get; }
        public ICommand SelectTomorrowCommand { get; }

        /// <summary>
        /// Both labels append a formatted date computed from the device's current day.
        /// </summary>
        public string TodayLabelTitle => $"{GetTranslation("Today")} - {DateTime.Today.DefaultMonthDayYearDateFormatWithSlashes()}";
        public string TomorrowLabelTitle => $"{GetTranslation("Tomorrow")} - {DateTime.Today.AddDays(1).DefaultMonthDayYearDateFormatWithSlashes()}";
        /// <summary>
        /// The office list appears only with more than one entry; with a single entry the office is
        /// chosen implicitly in CreateUpdateDatesAvailableParams.
        /// </summary>
        public bool ShowOfficesSection => DatesAvailable.Count() > 1;

        public IEnumerable<IDateAvailable> DatesAvailable
        {
            get => _datesAvailable;
            set
            {
                // A day toggle starts on when any entry has that flag; entries A(Today) and
                // B(Tomorrow) turn on both toggles.
                IsTomorrowSelected = value.Count(item => item.Tomorrow) > 0;
                IsTodaySelected = value.Count(item => item.Today) > 0;
                _datesAvailable = value.Select(item => item.ToDateAvailableDto()).ToList();
                // Offices and the section's visibility depend on the new list, so both are
                // re-notified.
                RaisePropertyChanged(() => Offices);
                RaisePropertyChanged(() => ShowOfficesSection);
            }
        }

        public IEnumerable<ListItemViewModel> Offices
        {
            get
            {
                // Builds fresh item view models on every read; each check box is ticked when its
                // entry has either flag, and its command captures that entry so a tap affects only
                // it.
                return _datesAvailable.Select(item => new SimpleCheckBoxItemViewModel
                {
                    Title = item.OfficeName,
                    Indicator = item.Today || item.Tomorrow ? ListItemIndicator.Checked : ListItemIndicator.Unchecked,
                    SelectionCommand = new MvxCommand(() => SelectOffice(item)),
                    CanSelect = true,
                    SelectionStyle = ListItemSelectionStyle.None
                });
            }
        }

        public bool IsTodaySelected
        {
            get => _isTodaySelected;
            set
            {
                _isTodaySelected = value;
                RaisePropertyChanged(() => IsTodaySelected);
                RaisePropertyChanged(() => SaveAvailable);
            }
        }

        public bool IsTomorrowSelected
        {
            get => _isTomorrowSelected;
            set
            {
                _isTomorrowSelected = value;
                RaisePropertyChanged(() => IsTomorrowSelected);
                RaisePropertyChanged(() => SaveAvailable);
            }
        }

        #endregion

        #region Command actions

        private void SelectToday()
        {
            UserHasModifiedAvailability();
            // Flipping a day changes only the toggle; entry flags are combined with it when the
            // request is built.
            IsTodaySelected = !IsTodaySelected;
            RaisePropertyChanged(() => Offices);
        }

        private void SelectTomorrow()
        {
            UserHasModifiedAvailability();
            IsTomorrowSelected = !IsTomorrowSelected;
            RaisePropertyChanged(() => Offices);
        }

        private void SelectOffice(DateAvailableDto selectedItem)
        {
            UserHasModifiedAvailability();
            // Selection works per office, not per day: the tapped entry flips both flags together,
            // and every other entry has both flags set to its current selected state; for example,
            // tapping an entry with Today=true and Tomorrow=false sets both to false.
            foreach (var item in _datesAvailable)
            {
                var isItemSelected = item.Today || item.Tomorrow;
                var newValue = item.Equals(selectedItem) ? !isItemSelected : isItemSelected;
                item.Today = newValue;
                item.Tomorrow = newValue;
            }
            RaisePropertyChanged(() => Offices);
            RaisePropertyChanged(() => SaveAvailable);
        }

        private void GoBack()
        {
            // Closes without returning a result.
            _navigationService.Close(this);
        }

        private async Task Save()
        {
            try
            {
                var saveProcessHudId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
                var response = await DataContext.ProfileService.SaveDatesAvailable(CreateUpdateDatesAvailableParams());
                // The spinner is hidden before any result dialog is shown.
                ProcessHUDService.HideDialog(saveProcessHudId);

                if (response.Succeed)
                {
                    await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")));
                    // True tells the caller that the availability was saved.
                    this.CloseWithResult(this, AvailabilityStatusParameters.RequestCode, true);
                }
                else
                {
                    var errorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
                    var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddError(response.Error)
                        .AddInstabugErrorData(errorData);
                    await ProcessHUDService.ShowDialogAsync(parametersBuilder.Build());
                }
            }
            catch (Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }
        }

        private UpdateDatesAvailableParams CreateUpdateDatesAvailableParams()
        {
            // Request entries are built from the working list through ToDateAvailableDto before
            // the day toggles are applied.
            var dates = _datesAvailable.Select(item => item.ToDateAvailableDto()).ToList();

            // With a single entry and no office list, that entry is treated as selected, so only
            // the day toggles decide the result.
            if (!ShowOfficesSection)
            {
                var dateAvailableItem = dates.First();
                dateAvailableItem.Today = true;
                dateAvailableItem.Tomorrow = true;
            }

            // Each selected office gets exactly the chosen days and unselected offices end with
            // both flags false; a selected office with Today on and Tomorrow off gives Today=true,
            // Tomorrow=false.
            foreach (var item in dates)
            {
                var isItemSelected = item.Today || item.Tomorrow;
                item.Today = isItemSelected && IsTodaySelected;
                item.Tomorrow = isItemSelected && IsTomorrowSelected;
            }
            return new UpdateDatesAvailableParams
            {
                AvailabilityDates = dates
            };
        }

        #endregion
    }
}
