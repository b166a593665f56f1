/*
 * Offers one switch per DistanceUnit value, with the user's saved unit switched on at start, and
 * acts as a radio group. Selecting a switch rewrites the EnabledProvider of every switch so that
 * only the chosen one reports enabled. Confirm stores the first enabled unit through
 * SettingsService and closes the screen. Cancel only closes it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Profile
{
    [ScreenName("Change Distance Unit")]
    public class ChangeDistanceUnitViewModel : BaseViewModel
    {
        private ObservableCollection<ProfileSettingSwitchViewModel<DistanceUnit>> _distanceUnits;

        public string SetDistanceUnitsText => GetTranslation("SetDistanceUnits");

        public string Title => GetTranslation("DistanceUnits");

        public string ApplyText => GetTranslation("Apply");

        public ObservableCollection<ProfileSettingSwitchViewModel<DistanceUnit>> DistanceUnits
        {
            get => _distanceUnits;
            set => SetProperty(ref _distanceUnits, value);
        }

        /// <summary>
        /// Each read of these properties creates a new command.
        /// </summary>
        public ICommand CancelCommand => new MvxCommand(OnCancel);

        public ICommand ConfirmCommand => new MvxCommand(OnConfirm);

        public ChangeDistanceUnitViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService trackerService,
            ISettingsService settingsService, IParameterService parametersService, IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
            : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
            DistanceUnits = new MvxObservableCollection<ProfileSettingSwitchViewModel<DistanceUnit>>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The saved unit is read once, only to set the initial switch states.
            var selectedDistanceUnit = SettingsService.GetDistanceUnitForUser();

            var distanceUnits = new List<ProfileSettingSwitchViewModel<DistanceUnit>>();

            // Iterates every declared DistanceUnit value, titling each switch with the value's
            // name.
            foreach (DistanceUnit distanceUnit in DistanceUnit.GetValues(typeof(DistanceUnit)))
            {
                var title = distanceUnit.ToString();
                // isSelected is a new local in each iteration, so each switch's provider keeps its
                // own answer.
                var isSelected = distanceUnit == selectedDistanceUnit;

                var distanceUnitViewModel = new ProfileSettingSwitchViewModel<DistanceUnit>(distanceUnit)
                {
                    Title = title,
                    EnabledProvider = () => isSelected,
                    CanSelect = false,
                };

                // User choices reach the view model through SelectionAction, which passes the
                // switch's unit.
                distanceUnitViewModel.SelectionAction += OnItemSelected;

                distanceUnits.Add(distanceUnitViewModel);
            }

            DistanceUnits =
                new MvxObservableCollection<ProfileSettingSwitchViewModel<DistanceUnit>>(distanceUnits);
            RaisePropertyChanged(() => DistanceUnits);
        }

        private void OnItemSelected(DistanceUnit distanceUnit)
        {
            // If no switch carries that unit, selectedSwitch is null and every switch ends up
            // disabled.
            var selectedSwitch = DistanceUnits.FirstOrDefault(x => x.Parameter == distanceUnit);

            foreach (var profileSettingSwitchViewModel in DistanceUnits)
                profileSettingSwitchViewModel.EnabledProvider = () => Equals(profileSettingSwitchViewModel, selectedSwitch);
        }

        private void OnConfirm()
        {
            // With nothing enabled, nothing is saved and the screen stays open.
            var selectedDistanceUnit = DistanceUnits.FirstOrDefault(x => x.Enabled);

            if (selectedDistanceUnit == null) return;

            SettingsService.SetDistanceUnitForUser(selectedDistanceUnit.Parameter);
            // After the setting is stored, closing reuses the cancel path.
            OnCancel();
        }

        private void OnCancel()
        {
            _navigationService.Close(this);
        }
    }
}
