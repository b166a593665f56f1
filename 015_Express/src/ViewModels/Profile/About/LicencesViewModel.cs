/*
 * Lists open-source licences read from a JSON file packaged with the app, sorted by title. Each
 * licence row holds a handler that opens its URL in a web view titled with this screen's title.
 * Initialize must run before Licences has any value. If reading or parsing fails, the error is
 * logged and Licences stays null. A missing or blank licence URL shows an error dialog instead of
 * navigating.
 */
namespace Express.ViewModels.Profile.About
{
	using CustomAttributes;
	using Express.Core.Services.Data;
	using Express.Interfaces;
	using Express.Interfaces.Dialog;
	using Express.Messages.Parameters;
	using Express.Models.Profile;
	using Express.Services.Dialog.Parameters;
	using Express.Services.Support;
	using MvvmCross.Commands;
	using MvvmCross.Navigation;
	using Newtonsoft.Json;
	using Serilog;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows.Input;
	using Xamarin.Essentials;
    
    public class LicencesViewModel : BaseViewModel
    {
        #region Members

        private readonly ISerializer _serializer;

        private List<LicenceItemViewModel> _licences;

        #endregion

        #region Properties

        public string Title => GetTranslation("OpenSourceSoftwareLicences");

        /// <summary>
        /// A new command is created on every read, and each one closes this screen.
        /// </summary>
        public ICommand GoBackCommand => new MvxCommand(() =>
        {
            _navigationService.Close(this);
        });

        /// <summary>
        /// The setter raises a change notification so that bound lists refresh after Initialize
        /// replaces the collection.
        /// </summary>
        public List<LicenceItemViewModel> Licences
        {
            get => _licences;
            set
            {
                _licences = value;
                RaisePropertyChanged(nameof(Licences));
            }
        }

        #endregion

        #region Constructors

        public LicencesViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService trackerService,
            ISettingsService settingsService,
            IParameterService parametersService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            ISerializer serializer) : base(
                dataContext,
                logger,
                trackerService,
                settingsService,
                parametersService,
                processHUDService,
                navigationService)
        {
            _serializer = serializer;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the base initialisation first, then loads the licences. Every exception is caught
        /// and logged, so Initialize does not fail because of a bad or missing file.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                using (var licenseStream = await FileSystem.OpenAppPackageFileAsync(@"allLicences.json"))
                {
                    using (StreamReader reader = new StreamReader(licenseStream))
                    {
                        var licensesStr = await reader.ReadToEndAsync();
                        var deserialized = _serializer.Deserialize<IEnumerable<LicenceInfo>>(licensesStr);
                        // Each row's tap handler captures its own LicenceInfo's LicenseUrl.
                        // Sorting by the row Title is sorting by LicenceInfo.Title, because the
                        // row returns that value.
                        Licences = new List<LicenceItemViewModel>(deserialized
                            .Select(x => new LicenceItemViewModel(x, () => OnOpenWebView(x.LicenseUrl)))
                            .OrderBy(x => x.Title));
                    }
                }
            }
            catch (JsonReaderException ex)
            {
                // JSON parse errors are caught by this earlier, more specific clause, and all
                // other failures fall to the general one.
                Logger.Error($"Can't deserialize json file to {typeof(List<LicenceItemViewModel>).Name} -- {ex.Message}");
            }
            catch (Exception ex)
            {
                Logger.Error($"Unknown error occured during deserialization json file to {typeof(List<LicenceItemViewModel>).Name} -- {ex.Message}");
            }
        }

        public async Task OnOpenWebView(Uri url)
        {
            // A null Uri, or one whose AbsoluteUri is blank, only shows a dialog titled with the
            // missing-URL translation and returns.
            if (url == null || string.IsNullOrWhiteSpace(url.AbsoluteUri))
            { 
                var builder = new AsyncErrorDialogParametersBuilder()
                    .AddTitle(GetTranslation("LicenceUrlMissing"));
                await ProcessHUDService.ShowDialogAsync(builder.Build());
                return;
            }

            var parameters = new WebViewParameters
            {
                Url = url.AbsoluteUri,
                ViewTitle = Title
            };

            try
            {
                // The WebViewModel result is awaited but not used. Navigation exceptions go to the
                // shared handler rather than escaping the command.
                await ShowViewModelWithResultAndCustomParameters<WebViewModel, BaseResult>(WebViewParameters.RequestCode, parameters);
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        #endregion
    }
}
