/*
 * Lists four work attire categories; picking one fetches the web settings, finds the document
 * address stored for that category, downloads the file and opens it in a PDF view as a child
 * screen. With no connection an error dialog is shown and nothing is fetched. A missing address or
 * a failed download hides the spinner, shows an error dialog with report data and then logs. The
 * list is built in InitFromBundle, and each item's command captures its own title and setting
 * type.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Models;
using Express.Resources;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Support;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Express.Core.Services.Data;
using Serilog;
using Express.Interfaces.Dialog;

namespace Express.ViewModels
{
    [ScreenName("Work Attire")]
    public class WorkAttireViewModel : BaseViewModel
    {
        private readonly IDownloaderService _downloader;
        private readonly Services.Data.IWebSettingsService _webSettingsService;
        private readonly IConnectivityService _connectivityService;
        private readonly IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// The Items setter raises a notification on every assignment, even when the same
        /// collection is set again.
        /// </summary>
        private ObservableCollection<ListItemViewModel> _items;

        public string Title => GetTranslation(nameof(General.WorkAttire));

        /// <summary>
        /// Each read of this property builds a new command; all of them do the same thing.
        /// </summary>
        public ICommand GoBackCommand => new MvxCommand(GoBack);

        public WorkAttireViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IDownloaderService downloader,
            Services.Data.IWebSettingsService webSettingsService,
            IConnectivityService connectivityService,
            IDeviceSettingsService deviceSettingsService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _downloader = downloader;
            _webSettingsService = webSettingsService;
            _connectivityService = connectivityService;
            _deviceSettingsService = deviceSettingsService;
        }

        public ObservableCollection<ListItemViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            // The order here is the order shown on screen; titles are translated once, when the
            // list is built.
            Items = new ObservableCollection<ListItemViewModel>
            {
                CreateListItemViewModel(
                    GetTranslation(nameof(General.Professional)),
                    SettingType.WorkAttireUrl_Professional),
                CreateListItemViewModel(
                    GetTranslation(nameof(General.BusinessCasual)),
                    SettingType.WorkAttireUrl_BusinessCasual),
                CreateListItemViewModel(
                    GetTranslation(nameof(General.BlueCollar)),
                    SettingType.WorkAttireUrl_BlueCollar),
                CreateListItemViewModel(
                    GetTranslation(nameof(General.Casual)),
                    SettingType.WorkAttireUrl_Casual)
            };
        }

        private ListItemViewModel CreateListItemViewModel(
            string title,
            SettingType urlType)
        {
            // Local function captures title and urlType, so each item fetches and opens only its
            // own category's document.
            async void SelectionCommand()
            {
                // Checked before the spinner appears, so this early exit has no dialog to hide.
                if (!_connectivityService.IsConnected)
                {
                    await ShowErrorMessageDialog();
                    return;
                }

                // The spinner id is needed to hide this exact dialog; each later exit path hides
                // it before showing another dialog or navigating.
                var progressId = ProcessHUDService.ShowDialog(
                    new SpinnerDialogParameters(GetTranslation(nameof(General.Loading))));

                var response =
                    await _webSettingsService
                        .GetSettingsAsync();

                // Any missing level (response, value, settings list, or no entry with this key)
                // yields null; if the key appears twice, the first entry wins.
                var url = response?.Value?.Settings?.FirstOrDefault(c => c.Key == urlType)?.Value;

                // An entry whose value is an empty string is treated the same as a missing one.
                if (string.IsNullOrEmpty(url))
                {
                    ProcessHUDService.HideDialog(progressId);
                    await ShowDefaultInstabugErrorDialog(response);
                    // Logged after the dialog closes, and reads response.Error when there is one.
                    Logger.Error(response?.Error?.Message);
                    return;
                }

                string filePath;
                try
                {
                    // The returned local path is what the PDF view opens.
                    filePath = await _downloader.DownloadFile(url);
                }
                catch (Exception e)
                {
                    ProcessHUDService.HideDialog(progressId);
                    // The dialog shows the settings response's error, not the download exception;
                    // the exception's message only reaches the log.
                    await ShowDefaultInstabugErrorDialog(response);
                    Logger.Error(e.Message);
                    return;
                }

                var parameters = new PdfViewParameters
                {
                    FilePath = filePath,
                    Title = title
                };
                // Hidden just before navigation, so the spinner does not stay over the PDF screen.
                ProcessHUDService.HideDialog(progressId);
                await ShowViewModelAsChildWithCustomParameters<PdfViewModel>(parameters);
            }

            // The item runs the local function through an MvxCommand when selected.
            return new ListItemViewModel
            {
                Title = title,
                CanSelect = true,
                Indicator = ListItemIndicator.DetailsNoIdent,
                SelectionCommand = new MvxCommand(SelectionCommand),
                SelectionStyle = ListItemSelectionStyle.Default
            };
        }

        private async Task ShowErrorMessageDialog()
        {
            var message = GetTranslation(nameof(General.WeCouldNotEstablishAnInternetConnection));
            // The error dialog is given an error object with a fixed code string, while the
            // translated connection message is its title.
            var error = new Error { ErrorMessage = new ErrorMessage { Code = "418" } };
            var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                                    .AddTitle(message)
                                    .AddError(error);
            await ProcessHUDService.ShowDialogAsync(parametersBuilder.Build());
        }

        private async Task ShowDefaultInstabugErrorDialog(Response response)
        {
            // Report data combines this screen's name with the response error, which is null when
            // there is no response.
            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(
                GetScreenName(),
                response?.Error);
            var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                                    .AddError(response?.Error)
                                    .AddInstabugErrorData(instabugErrorData);
            await ProcessHUDService.ShowDialogAsync(parametersBuilder.Build());
        }

        private void GoBack()
        {
            // Closes without returning a result to the calling screen.
            _navigationService.Close(this);
        }
    }
}
