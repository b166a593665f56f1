/*
 * Shows a swipeable set of office detail pages. Prepare takes a start index and a list of offices
 * and copies the list. GetViewModel builds the details view model for a page only the first time
 * that page is asked for, prepares it with that office and its distance, and then reuses it. Count
 * and the title lines read the copied list, so Prepare must receive valid parameters before any of
 * them is used. Setting CurrentOfficeIndex refreshes both the index binding and the "n of m"
 * title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.Services;
using Express.Services.Data;
using Express.ViewModels.Search;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Offices
{
    [ScreenName("Office Details Pager")]
    public class OfficeDetailsPagerViewModel : BaseViewModel, MvxLightPagerModelProvider<OfficeDetailsViewModel>
    {
        /// <summary>
        /// Parameter object that Prepare expects, holding the starting page index and the offices
        /// to page through.
        /// </summary>
        public class OfficeDetailsPagerParameters
        {
            public int CurrentIndex { get; set; }
            public IEnumerable<OfficeResponseViewModel> Offices { get; set; }
        }
 
        /// <summary>
        /// Holds page view models by page index. Entries are never removed, so each page's view
        /// model is created once and kept while the pager lives.
        /// </summary>
        private readonly IDictionary<int, OfficeDetailsViewModel> _items;
        private readonly IMvxViewModelLoader _viewModelLoader;
        private int _currentOfficeIndex;
        private IList<OfficeResponseViewModel> _offices;

        public OfficeDetailsPagerViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService,
                                           IMvxViewModelLoader viewModelLoader)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _viewModelLoader = viewModelLoader;
            BackCommand = new MvxCommand(DoBack);
            _items = new Dictionary<int, OfficeDetailsViewModel>();
        }

        public override void Prepare(object parameters)
        {
            // Any other parameter type is ignored, which leaves _offices null.
            if (!(parameters is OfficeDetailsPagerParameters officeParameters)) return;
            CurrentOfficeIndex = officeParameters.CurrentIndex;
            // ToList enumerates the sequence into a new list, so the indexes used by GetViewModel
            // and Count stay fixed.
            _offices = officeParameters.Offices.ToList();
        }

        public OfficeDetailsViewModel GetViewModel(int index)
        {
            // A page that has been built before returns its cached view model.
            if (_items.ContainsKey(index)) return _items[index];

            var viewModel = _viewModelLoader.LoadViewModel<OfficeDetailsViewModel>();
            // An index outside the list makes the list indexer throw before anything is cached.
            var item = _offices[index];

            viewModel.Prepare(new OfficeDetailsParameters(item.Response, item.Distance));

            _items.Add(index, viewModel);
            return viewModel;
        }

        public ICommand BackCommand { get; }

        private void DoBack()
        {
            _navigationService.Close(this);
        }

        public string FirstTitleLine => GetTranslation("OfficeDetails");
        public string SecondTitleLine
        {
            get
            {
                // With a single office no counter is shown. With index 2 of 5 offices the result
                // is "3 <translated of> 5".
                if (Count == 1) return string.Empty;
                string of = GetTranslation("of");
                return $"{CurrentOfficeIndex + 1} {of} {Count}";
            }
        }
        public int CurrentOfficeIndex
        {
            get => _currentOfficeIndex;
            set
            {
                _currentOfficeIndex = value;
                RaisePropertyChanged(() => CurrentOfficeIndex);
                // SecondTitleLine is computed from the index, so it must be refreshed with it.
                RaisePropertyChanged(() => SecondTitleLine);
            }
        }

        /// <summary>
        /// Depends on Prepare having set _offices.
        /// </summary>
        public int Count => _offices.Count;
    }
}
