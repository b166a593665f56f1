/*
 * Opens pay statement and W-2 PDFs for the profile screens. Both public entry points build PDF
 * request parameters and pass them to ShowFile. ShowFile asks the statements service for a cached
 * copy first. If there is none, it shows an offline error, asks the user about Wi-Fi settings when
 * downloads are limited to Wi-Fi, or downloads the file behind a spinner. A file with a positive
 * size opens in a child PDF view, while a zero-size file or a failed download gets an error
 * dialog.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Express.Localization.Extensions;

using Express.CustomAttributes;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.Models.PayStatements;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Support;

using MvvmCross.Navigation;

namespace Express.ViewModels.Profile
{
    [ScreenName("Profile")]
    public class ProfileBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so one id is shared by every instance. It is set when the Wi-Fi prompt is shown
        /// and read by both option handlers to hide that prompt.
        /// </summary>
        private static string _updateWiFiSettingsDialogId;

        public IConnectivityService ConnectivityService { get; private set; }
        public IDeviceSettingsService DeviceSettingsService { get; private set; }
        public IShareService ShareService { get; private set; }

        public ProfileBaseViewModel(IDataContext dataContext,
                                    ILogger logger,
                                    IAnalyticsService tracker,
                                    ISettingsService settingsService,
                                    IParameterService parameterService,
                                    IProcessHUDService processHUDService,
                                    IMvxNavigationService navigationService,
                                    IConnectivityService connectivityService,
                                    IDeviceSettingsService deviceSettingsService,
                                    IShareService shareService)
                                    : base(
                                        dataContext,
                                        logger,
                                        tracker,
                                        settingsService,
                                        parameterService,
                                        processHUDService,
                                        navigationService)
        {
            ConnectivityService = connectivityService;
            DeviceSettingsService = deviceSettingsService;
            ShareService = shareService;
        }

        /// <summary>
        /// The check number is sent as CtlNum together with the year, and the title becomes the PDF
        /// view's title.
        /// </summary>
        public async Task ShowStatementFile(int checkNumber, string title, int year)
        {
            var getPdfParameters = new GetPdfParameters()
            {
                PdfType = PdfType.PayStatements,
                Year = year,
                CtlNum = checkNumber
            };

            await ShowFile(getPdfParameters, title);
        }
        /// <summary>
        /// W-2 requests carry only the type and the year, with no check number.
        /// </summary>
        public async Task ShowW2File(int year, string title)
        {
            var getPdfParameters = new GetPdfParameters()
            {
                PdfType = PdfType.W2,
                Year = year
            };

            await ShowFile(getPdfParameters, title);
        }

        /// <summary>
        /// The cache is always tried first, and a live request is made only when the cache returns
        /// no value, the device is connected, and the Wi-Fi rule allows it. For example, with no
        /// cached copy, a connection, DownloadDocsOnWifiOnly true and no Wi-Fi, the method shows
        /// the prompt and returns without downloading.
        /// </summary>
        private async Task ShowFile(IGetPdfParameters parameters, string title)
        {
            try
            {
                var cachedFileResponse = await DataContext.StatementsService.GetPdf(parameters, CachedFileRequestMode.CachedOnly);

                // A null value means there is no cached copy. A non-null value with Size 0 is
                // reported as a file that failed to open, and no download is attempted for it.
                if (cachedFileResponse.Value != null)
                {
                    if (cachedFileResponse.Value.Size > 0)
                    {
                        var pdfParameters = new PdfViewParameters
                        {
                            FilePath = cachedFileResponse.Value.FullPath,
                            Title = title
                        };

                        await ShowViewModelAsChildWithCustomParameters<PdfViewModel>(pdfParameters);
                    }
                    else
                    {
                        var failedToOpenFileDialog = new AsyncErrorDialogParametersBuilder()
                            .AddTitle(GetTranslation("FailedToOpenFile"));
                        await ProcessHUDService.ShowDialogAsync(failedToOpenFileDialog.Build());
                    }
                }
                else if (!ConnectivityService.IsConnected)
                {
                    var error = new Services.Data.Impl.Rest.Error
                    {
                        Message = string.Empty,
                        ErrorMessage = new ErrorMessage
                        {
                            Code = "418"
                        }
                    };
                    var offlineErrorDialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(string.Empty)
                        .AddError(error);
                    await ProcessHUDService.ShowDialogAsync(offlineErrorDialogParametersBuilder.Build());
                }
                else
                {
                    // When documents may only be downloaded on Wi-Fi, the user is asked about Wi-Fi
                    // and the download below is not started.
                    if (SettingsService.DownloadDocsOnWifiOnly && !ConnectivityService.IsConnectedToWiFi)
                    {
                        GetUpdateWiFiSettingsConfirmation();
                        return;
                    }

                    // The spinner's id is kept so that this exact dialog is hidden when the live
                    // request returns, before any result dialog is shown.
                    var id = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                    var webFileResponse = await DataContext.StatementsService.GetPdf(parameters, CachedFileRequestMode.Live);

                    ProcessHUDService.HideDialog(id);

                    // The same null and size checks as for the cached copy, applied to the
                    // downloaded file.
                    if (webFileResponse.Value != null)
                    {
                        if (webFileResponse.Value.Size > 0)
                        {
                            var pdfParameters = new PdfViewParameters
                            {
                                FilePath = webFileResponse.Value.FullPath,
                                Title = title
                            };

                            await ShowViewModelAsChildWithCustomParameters<PdfViewModel>(pdfParameters);
                        }
                        else
                        {
                            var failedToOpenFileDialog = new AsyncErrorDialogParametersBuilder()
                                .AddTitle(GetTranslation("FailedToOpenFile"));
                            await ProcessHUDService.ShowDialogAsync(failedToOpenFileDialog.Build());
                        }
                    }
                    else
                    {
                        // A null live value is treated as a failed request. The response's Error
                        // is shown along with error-report data tagged with this screen's name.
                        var instabugErrorData = Helpers.InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), webFileResponse.Error);
                        var genericRetryDialog = new AsyncErrorDialogParametersBuilder()
                            .AddError(webFileResponse.Error)
                            .AddInstabugErrorData(instabugErrorData);
                        await ProcessHUDService.ShowDialogAsync(genericRetryDialog.Build());
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions from either request or from opening the view go to the base handler
                // instead of escaping the returned Task.
                await HandleUnhandledServiceException(exception);
            }
        }

        /// <summary>
        /// The "No" option is highlighted. OptionsDialog_Cancelation handles both that option and
        /// the dialog's last argument, so either path only hides the prompt.
        /// </summary>
        private void GetUpdateWiFiSettingsConfirmation()
        {
            var yesOption = new DialogOption(GetTranslation("Yes"));
            yesOption.SelectionHandler += OptionsDialog_Confirmation;

            var noOption = new DialogOption(GetTranslation("No"), isHighlighted: true);
            noOption.SelectionHandler += OptionsDialog_Cancelation;

            // The id is kept in the static field because the handlers run later and receive only
            // the sender and event args.
            _updateWiFiSettingsDialogId = ProcessHUDService.ShowDialog(new OptionsDialogParameters(
                title: GetTranslation("UpdateWiFiSettings"),
                message: GetTranslation("DownloadDocumentsOnWiFiOnlyMessage"),
                options: new List<DialogOption> { yesOption, noOption },
                OptionsDialog_Cancelation));
        }

        /// <summary>
        /// Hides the prompt first. It then opens the device Wi-Fi settings if the service says it
        /// can, and shows an error titled FailedToOpenDeviceSettings if opening returns false, or
        /// CouldNotOpenDeviceSettings if settings can't be opened at all. The file request is not
        /// retried here, so the user has to start it again.
        /// </summary>
        private async void OptionsDialog_Confirmation(object sender, EventArgs args)
        {
            // If no id was recorded, an empty string is passed instead of null.
            ProcessHUDService.HideDialog(_updateWiFiSettingsDialogId ?? string.Empty);
            if (DeviceSettingsService.CanOpenWiFiSettings())
            {
                var result = await DeviceSettingsService.OpenWiFiSettings();
                if (!result)
                {
                    var dialogParameters = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation("FailedToOpenDeviceSettings"));
                    await ProcessHUDService.ShowDialogAsync(dialogParameters.Build());
                }
            }
            else
            {
                var dialogParameters = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation("CouldNotOpenDeviceSettings"));
                await ProcessHUDService.ShowDialogAsync(dialogParameters.Build());
            }
        }

        /// <summary>
        /// Declining only closes the prompt, and the download stays skipped.
        /// </summary>
        private void OptionsDialog_Cancelation(object sender, EventArgs args)
        {
            ProcessHUDService.HideDialog(_updateWiFiSettingsDialogId);
        }

        /// <summary>
        /// Sharing is handed entirely to the share service.
        /// </summary>
        public void SharePayStatementDescription(PayStatement payStatement)
        {
            ShareService.SharePayStatement(payStatement);
        }
    }
}
