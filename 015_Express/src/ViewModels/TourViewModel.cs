/*
 * Tour slides screen exposing translated captions for each slide and two commands. Back only
 * closes this screen, returning to whatever opened it. ShowApp writes the completion marker under
 * TourCompletedKey, navigates to the tab bar with an empty parameter dictionary and then closes
 * this screen, so the tour is not left in the back stack.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels
{
    [ScreenName("Tour Screen")]
    public class TourViewModel : BaseViewModel
    {
        public TourViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, IParameterService parameterService, ISettingsService settingsService,
            IProcessHUDService processHUDService, IMvxNavigationService navigationService, IKeyValueStoreService keyValueService
           ) : 
            base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            BackCommand = new MvxCommand(() =>
            {
                _navigationService.Close(this);
            });

            ShowAppCommand = new MvxCommand(() =>
            {
                // The stored value "Launched" records that the tour was finished or skipped.
                keyValueService.SetValueForKey(TourCompletedKey, "Launched");
                // Uses the parameterised navigation overload and passes an empty dictionary as its
                // parameter.
                _navigationService.Navigate<TabBarViewModel, object>(new Dictionary<string, string>());
                _navigationService.Close(this);
            });
        }

        public string SkipText => GetTranslation("Skip");
        public string BackText => GetTranslation("Back");
        public string TourApplyText => GetTranslation("TourApply");
        public string TourScheduleText => GetTranslation("TourSchedule");
        public string TourSearchText => GetTranslation("TourSearch");
        public string FindJobsText => GetTranslation("FindJobs");
        public string SwipeToNavigate => GetTranslation("SwipeToNavigate");

        /// <summary>
        /// Public constant so other code can read the same key; TourGetStartedViewModel writes the
        /// identical literal.
        /// </summary>
        public const string TourCompletedKey = "TourComplete";

        public ICommand BackCommand { get; }
        public ICommand ShowAppCommand { get; }
    }
}
