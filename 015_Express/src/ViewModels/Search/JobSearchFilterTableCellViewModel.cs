/*
 * Holds the icon name and title for one table cell, raising a change notification on each
 * assignment so that a bound cell refreshes. The constructor only forwards its services to
 * BaseViewModel and adds no behaviour of its own.
 */
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels.Search
{
    public class JobSearchFilterTableCellViewModel : BaseViewModel
    {
        private string _iconName;
        private string _title;

        public string IconName
        {
            get => _iconName;

            set
            {
                // Unlike SetProperty, this setter raises the notification even when the new value
                // equals the old one.
                _iconName = value;

                RaisePropertyChanged(() => IconName);
            }
        }

        public string Title
        {
            get => _title;

            set
            {
                _title = value;

                RaisePropertyChanged(() => Title);
            }
        }

        public JobSearchFilterTableCellViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            IParameterService parameterService,
            ISettingsService settingsService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService) :
            base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
        }
    }
}
