/*
 * Builds a two-row screen of instruction links, a PDF row and a video row, each offering an
 * English and a Spanish command. Each command first checks connectivity, then shows a loading
 * spinner, fetches the remote settings and looks up the URL stored under a language-specific
 * setting key. PDF rows download the file and open it in a child PDF viewer, while video rows hand
 * the URL to the system browser. When the URL is missing or the download, navigation or browser
 * call throws, the spinner is hidden before an error dialog built from the settings response is
 * shown and the problem is logged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data;
using Express.Services.Dialog.Parameters;
using Express.Services.Support;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;
using Xamarin.Essentials;

namespace Express.ViewModels
{
    [ScreenName("Time Entry Instructions")]
    public class TimeEntryInstructionsViewModel : BaseViewModel
    {
        private readonly IDownloaderService _downloader;
        private readonly IWebSettingsService _webSettingsService;
        private readonly IConnectivityService _connectivityService;
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Backing field for Items; assign through the property so bound views receive the change
        /// notification.
        /// </summary>
        private ObservableCollection<TimeEntryInstructionsItemViewModel> _items;
        public string Title => GetTranslation("TimeEntryInstructions");

        /// <summary>
        /// A new command object is built on every read of this property; each one closes this view
        /// model.
        /// </summary>
        public ICommand GoBackCommand => new MvxCommand(GoBack);

        public TimeEntryInstructionsViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, ISettingsService settingsService,
            IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService, IDownloaderService downloader,
            IWebSettingsService webSettingsService, IConnectivityService connectivityService, IDeviceSettingsService deviceSettingsService) : 
            base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _downloader = downloader;
            _webSettingsService = webSettingsService;
            _connectivityService = connectivityService;
            _deviceSettingsService = deviceSettingsService;
        }

        public ObservableCollection<TimeEntryInstructionsItemViewModel> Items
        {
            get => _items;
            // The whole collection is replaced rather than mutated, so the setter must raise the
            // change itself for the list view to rebind.
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            // The initializer order sets the row order on screen: the PDF row comes first, the
            // video row second.
            Items = new ObservableCollection<TimeEntryInstructionsItemViewModel>
            {
                CreateListItemPDF(GetTranslation("InstructionsPDF")),
                CreateListItemVideo(GetTranslation("InstructionsVideo"))
            };
        }

        /// <summary>
        /// The row title is also passed to LoadPDF, where it becomes the title of the PDF viewer.
        /// </summary>
        private TimeEntryInstructionsItemViewModel CreateListItemPDF(string title)
        {
            return new TimeEntryInstructionsItemViewModel
            {
                Title = title,
                EnglishCommand = new MvxAsyncCommand(async () =>
                {
                    await LoadPDF(title, SettingType.TimeEntryInstructions_PDF_EN);
                }),
                SpanishCommand = new MvxAsyncCommand(async () =>
                {
                    await LoadPDF(title, SettingType.TimeEntryInstructions_PDF_ES);
                })
            };
        }
        
        /// <summary>
        /// Resolves the URL for the given language key, downloads the PDF to a local path and opens
        /// it in PdfViewModel as a child screen.
        /// </summary>
        private async Task LoadPDF(string title, SettingType urlType)
        {
            // Offline is detected before the spinner appears, so this path has no spinner to hide.
            if (!_connectivityService.IsConnected)
            {
                await ShowErrorMessageDialog();
                return;
            }
            
            var waitDialog = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var settings = await _webSettingsService.GetSettingsAsync();
            // A null response, a null Value or no entry with a matching key all yield a null url,
            // which the empty check below handles.
            var url = settings?.Value?.Settings.FirstOrDefault(c => c.Key == urlType)?.Value;
            
            if (string.IsNullOrEmpty(url))
            {
                // The spinner is hidden before the error dialog so the dialog is not covered by
                // it.
                ProcessHUDService.HideDialog(waitDialog);
                await ShowDefaultInstabugErrorDialog(settings);
                // A successful response carries no error object, so a fallback text is logged
                // when the URL is missing.
                Logger.Error(settings?.Error?.Message ?? $"Setting {urlType} has no URL.");
                return;
            }
            
            try
            {
                // The downloader returns a local file path, which PdfViewParameters hands to the
                // viewer.
                var filePath = await _downloader.DownloadFile(url);
                
                var param = new PdfViewParameters
                {
                    FilePath = filePath,
                    Title = title
                };
                
                // The spinner stays up for the whole download and is hidden only once the file is
                // ready, just before navigating.
                ProcessHUDService.HideDialog(waitDialog);
                
                await ShowViewModelAsChildWithCustomParameters<PdfViewModel>(param);
            }
            catch (Exception e)
            {
                // This catch covers failures in both the download and the navigation; only the
                // exception message is logged.
                ProcessHUDService.HideDialog(waitDialog);
                await ShowDefaultInstabugErrorDialog(settings);
                Logger.Error(e.Message);
            }
        }

        private TimeEntryInstructionsItemViewModel CreateListItemVideo(string title)
        {
            return new TimeEntryInstructionsItemViewModel
            {
                Title = title,
                EnglishCommand = new MvxAsyncCommand(async () =>
                {
                    await LoadVideo(SettingType.TimeEntryInstructions_Video_EN);
                }),
                SpanishCommand = new MvxAsyncCommand(async () =>
                {
                    await LoadVideo(SettingType.TimeEntryInstructions_Video_ES);
                })
            };
        }
        
        /// <summary>
        /// Same flow as LoadPDF up to the URL lookup, but the URL is opened in a browser, so no
        /// title is needed.
        /// </summary>
        private async Task LoadVideo(SettingType urlType)
        {
            if (!_connectivityService.IsConnected)
            {
                await ShowErrorMessageDialog();
                return;
            }
            
            var waitDialog = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var settings = await _webSettingsService.GetSettingsAsync();
            var url = settings?.Value?.Settings.FirstOrDefault(c => c.Key == urlType)?.Value;

            if (string.IsNullOrEmpty(url))
            {
                ProcessHUDService.HideDialog(waitDialog);
                await ShowDefaultInstabugErrorDialog(settings);
                Logger.Error(settings?.Error?.Message ?? $"Setting {urlType} has no URL.");
                return;
            }

            // The spinner is hidden before the browser opens because opening the browser is the
            // last step and nothing else is awaited.
            ProcessHUDService.HideDialog(waitDialog);
            try
            {
                    // SystemPreferred asks the platform for its in-app browser view where one is
                    // available.
                    await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception e)
            {
                    ProcessHUDService.HideDialog(waitDialog);
                
                    await ShowDefaultInstabugErrorDialog(settings);
                    Logger.Error(e.Message);
            }
        }

        /// <summary>
        /// Shows the no-connection dialog with a translated title and an error object carrying a
        /// fixed code.
        /// </summary>
        private async Task ShowErrorMessageDialog()
        {
            var titleDialog = GetTranslation("WeCouldNotEstablishAnInternetConnection");

            var error = new Services.Data.Impl.Rest.Error { ErrorMessage = new Services.Data.Impl.Rest.ErrorMessage { Code = "418" } };

            var dialogParameters = new AsyncErrorDialogParametersBuilder()
                .AddTitle(titleDialog)
                .AddError(error);
            await ProcessHUDService.ShowDialogAsync(dialogParameters.Build(), "");
        }
        
        private async Task ShowDefaultInstabugErrorDialog(Services.Data.Impl.Rest.Response response)
        {
            // The error data pairs the current screen name with the response's error, and both are
            // attached to the dialog.
            var data = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
            var builder = new AsyncErrorDialogParametersBuilder()
                .AddError(response.Error)
                .AddInstabugErrorData(data);

            await ProcessHUDService.ShowDialogAsync(builder.Build(), "");
        }

        private void GoBack() => _navigationService.Close(this);
    }
}
