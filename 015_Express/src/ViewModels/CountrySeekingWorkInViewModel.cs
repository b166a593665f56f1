/*
 * Lets a signing-up user pick the country where they seek work, then opens the tell-us-more
 * screen. Prepare takes the list and the login source from CountrySeekingWorkInParameters. When
 * the parameters already carry a primary language, the picker is disabled and the first country is
 * preselected. Every selection goes through SelectListItemValue, which keeps SelectedListItem,
 * CurrentSelection, the Canada note and each item's Selected flag in step. GoNext chooses between
 * two tell-us-more view models by a feature setting, and closes this screen with true only when
 * that screen reports success.
 */
namespace Express.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Express.CustomAttributes;
    using Express.Core.Services.Data;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.MobileApi.Dto.Interfaces.Shared;
    using Express.Messages.Parameters;
    using Express.MobileApi.Dto.Parameters.Settings;
    using Express.ViewModels.Profile;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using Serilog;

    [ScreenName("Country Seeking Work In")]
    public class CountrySeekingWorkInViewModel : BaseViewModel
    {
        /// <summary>
        /// Id that means "nothing selected". It is used both for a tap on a blank area and as the
        /// fallback in UpdateListSelection.
        /// </summary>
        private const int NoItemSelectedId = -1;

        private LoginSource _loginSource;

        private bool _userSetPrimaryLanguage;

        private readonly IFeatureSettingsService _featureSettingsService;

        private bool _countrySeekingWorkInEnabled;

        private ListItemValueViewModel _selectedListItem;

        private ICountry _currentSelection;

        private string _countryAfterSelectionInformationText;

        public CountrySeekingWorkInViewModel(IDataContext dataContext,
                                          ILogger logger,
                                          IAnalyticsService trackerService,
                                          ISettingsService settingsService,
                                          IParameterService parametersService,
                                          IProcessHUDService processHUDService,
                                          IMvxNavigationService navigationService,
                                          IFeatureSettingsService featureSettingsService)
            : base(dataContext, logger, trackerService, settingsService,  parametersService, processHUDService, navigationService)
        {
            GoBackCommand = new MvxCommand(GoBack);
            ShowCountriesCommand = new MvxCommand(ShowCountries);
            HideListCommand = new MvxCommand(HideCountries);
            CurrentSelectionChangedCommand = new MvxCommand<ListItemValueViewModel>(SelectListItemValue);
            // The can-execute test reads _currentSelection, which only SelectListItemValue
            // changes; a change for GoNextCommand is raised after each selection.
            GoNextCommand = new MvxAsyncCommand(GoNext, () => _currentSelection != null);

            _featureSettingsService = featureSettingsService;
        }

        public override void Prepare(object parameters)
        {
            // Parameters of any other type leave all of this state unset.
            if (parameters is CountrySeekingWorkInParameters submittedParameters)
            {
                // data submitted from SignUp
                _loginSource = submittedParameters.LoginSource;
                _userSetPrimaryLanguage = submittedParameters.PrimaryLanguage != null;

                var listItems = submittedParameters.Countries;

                CurrentDisplayList = listItems;

                if (!_userSetPrimaryLanguage)
                {
                    CountrySeekingWorkInEnabled = true; 
                }
                else
                {
                    CountrySeekingWorkInEnabled = false;
                    // When a primary language is already set, the user cannot change the country,
                    // and the first entry is chosen for them.
                    SelectListItemValue(submittedParameters.Countries.FirstOrDefault());
                }
            }
        }

        public string SubHeaderInformationText => GetTranslation("CountrySeekingWorkInExplanationText");

        public string SeekingWorkInLabelText => GetTranslation("SeekingWorkIn");
       
        public string DisplayListTitle => GetTranslation("SelectACountry");

        public string NextButtonTitle => GetTranslation("Next");

        /// <summary>
        /// Always true; there is no check behind it.
        /// </summary>
        public bool IsCountrySeekingWorkInValid => true;

        /// <summary>
        /// The field is required only while the user can change it.
        /// </summary>
        public bool IsCountrySeekingWorkInRequired => !_userSetPrimaryLanguage;

        public IList<ListItemValueViewModel> CurrentDisplayList { get; private set; }

        public bool CountrySeekingWorkInEnabled
        {
            get => _countrySeekingWorkInEnabled;
            set => SetProperty(ref _countrySeekingWorkInEnabled, value);
        }

        public ListItemValueViewModel SelectedListItem
        {
            get => _selectedListItem;
            set => SetProperty(ref _selectedListItem, value);
        }

        public ICountry CurrentSelection
        {
            get => _currentSelection;
            set => SetProperty(ref _currentSelection, value);
        }

        public string CountryAfterSelectionInformationText
        {
            get => _countryAfterSelectionInformationText;
            set => SetProperty(ref _countryAfterSelectionInformationText, value);
        }

        public ICommand GoBackCommand { get; }
        public ICommand GoNextCommand { get; }
        public ICommand ShowCountriesCommand { get; }
        public ICommand HideListCommand { get; }
        public ICommand CurrentSelectionChangedCommand { get; }

        private void GoBack()
        {
            CloseWithResult(this, CountrySeekingWorkInParameters.RequestCode, false);
        }

        private void ShowCountries()
        {
            IsListVisible = true;
        }

        private void HideCountries()
        {
            IsListVisible = false;
        }

        private void SelectListItemValue(ListItemValueViewModel selectedCountry)
        {
            // clicking on a blank area should deselect a selection
            if (selectedCountry.Id == NoItemSelectedId)
            {
                CurrentSelection = null;
                SelectedListItem = null;

                CountryAfterSelectionInformationText = string.Empty;
            }
            else
            {
                SelectedListItem = selectedCountry;
                // A Model that is not an ICountry leaves CurrentSelection null, which disables
                // Next and clears the note.
                CurrentSelection = selectedCountry.Model as ICountry;

                //We need to update the bullet point containing text to indicate to the canadian users how continuing on with this selection will impact them.
                if (CurrentSelection != null && CurrentSelection.Id == (int) CountryEnum.Canada)
                {
                   CountryAfterSelectionInformationText = GetTranslation("CountrySeekingWorkInCanadaInformationText");
                }
                else
                {
                   CountryAfterSelectionInformationText = string.Empty;
                }
            }

            // Example: with items 1, 2 and 3, selecting 2 sets Selected only on item 2. A
            // blank-area tap sets the id to -1, which clears every flag unless an item uses that
            // id.
            UpdateListSelection();
            RaisePropertyChanged(() => GoNextCommand);
        }

        private void UpdateListSelection()
        {
            var selectedId = SelectedListItem?.Id ?? NoItemSelectedId;

            foreach (var item in CurrentDisplayList)
            {
                item.Selected = item.Id == selectedId;
            }
        }

        // continue to  TellUsMore Screen
        private async Task GoNext()
        {
            try
            {
                // A Preferences login source maps to the Preferences type; every other source maps
                // to Profile.
                var informationType = _loginSource.Equals(LoginSource.Preferences)
                ? TellUsMoreInformationType.Preferences
                : TellUsMoreInformationType.Profile;

                // Passes an empty PersonalInformation together with the chosen country.
                var parameters = new TellUsMoreParameters
                {
                    PersonalInformation = new Core.Models.Profile.PersonalInformation(),
                    InformationType = informationType,
                    CountrySeekingWorkIn = CurrentSelection,
                };

                // When BannerVerification is active, TellUsMoreViewModel opens; otherwise the
                // legacy screen does. Both get the same request code and parameters and return a
                // bool.
                var tellUsMoreScreenClosedSuccessfully = (await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.BannerVerification))
                    ? await this.ShowViewModelWithResultAndCustomParameters<TellUsMoreViewModel, bool>(TellUsMoreParameters.RequestCode, parameters) : await this.ShowViewModelWithResultAndCustomParameters<TellUsMoreLegacyViewModel, bool>(TellUsMoreParameters.RequestCode, parameters);

                // A false result keeps this screen open, so the user can choose again or go back.
                if (tellUsMoreScreenClosedSuccessfully)
                {
                    CloseWithResult(this, CountrySeekingWorkInParameters.RequestCode, tellUsMoreScreenClosedSuccessfully);
                }
            }
            catch (System.Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }
        }
    }
}
