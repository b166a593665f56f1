/*
 * Shows update dialogs when a version-compatibility message arrives, with handling always on the
 * main thread. Register subscribes and Unregister removes the subscription through the token
 * Register stored, so Register has to come first. Each message first hides the dialog whose id is
 * kept in _dialogId. UpdateRequired then stops cache updates, cancels data-context operations,
 * hides every dialog and shows a dialog with only an Update option. UpdateRecommended shows Update
 * and Cancel. Every newly shown dialog's id replaces _dialogId, so at most one update dialog is
 * tracked at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Resources;
using Express.Services.Data;
using Express.Services.Data.CacheUpdateHelper;
using Express.Services.Dialog.Parameters;
using MvvmCross.Plugin.Messenger;
using Serilog;

namespace Express.Services
{
    /// <summary>
    /// This class handles incoming Version Control Update messages and displays the proper update dialogs
    /// (in a platform-independent manner)
    /// It is also responsible for closing the previous update dialog if present before creating a new one
    /// It is done in order to avoid multiple update dialogs overlapping each other (this is needed mostly for Android)
    /// </summary>
    public class VersionControlUpdateHandler : IVersionControlUpdateHandler
    {
        private readonly IDataContextManager _dataContextManager;
        private readonly ILogger _logger;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IProcessHUDService _processHUDService;
        private readonly INativeAppService _nativeAppService;
        private readonly IPresenterHelper _presenterHelper;
        private readonly ICacheUpdateHelperService _cacheUpdateHelperService;

        /// <summary>
        /// Set by Register and released by Unregister.
        /// </summary>
        private MvxSubscriptionToken _subscriptionToken;

        /// <summary>
        /// Id returned by the most recent ShowDialog call; null until the first dialog is shown.
        /// </summary>
        private string _dialogId;

        public VersionControlUpdateHandler(ICacheUpdateHelperService cacheUpdateHelperService,
            IDataContextManager dataContextManager,
            ILogger logger,
            IMvxMessenger mvxMessenger,
            INativeAppService nativeAppService,
            IPresenterHelper presenterHelper,
            IProcessHUDService processHUDService)
        {
            _dataContextManager = dataContextManager;
            _logger = logger;
            _nativeAppService = nativeAppService;
            _processHUDService = processHUDService;
            _mvxMessenger = mvxMessenger;
            _presenterHelper = presenterHelper;
            _cacheUpdateHelperService = cacheUpdateHelperService;
        }

        /// <inheritdoc />
        public void Register()
        {
            // SubscribeOnMainThread runs the handler on the UI thread, where dialogs are shown.
            _subscriptionToken = _mvxMessenger.SubscribeOnMainThread<VersionControlUpdateMessage>(async message => await Handle(message));
        }

        /// <inheritdoc />
        public void Unregister()
        {
            _mvxMessenger.Unsubscribe<VersionControlUpdateMessage>(_subscriptionToken);
            // The token is disposed after unsubscribing, and the field keeps the disposed
            // instance.
            _subscriptionToken.Dispose();
        }

        private async Task HandleVersionCompatibility(AppVersion versionCompatibility, string appStoreUrl)
        {
            _logger.Information("VersionControlService - Closing previous update dialog if present");
            // On the first message no dialog id exists yet, so String.Empty is passed instead of
            // null.
            _processHUDService.HideDialog(_dialogId ?? String.Empty);

            // Any other compatibility value only closes the previous dialog and shows nothing new.
            switch (versionCompatibility)
            {
                // Require the user to update the app
                case AppVersion.UpdateRequired:
                    await CancelOperationsAndDisplayUpdateRequiredDialog(appStoreUrl);
                    break;
                
                // Recommended versions of mobile apps prompt the user to update the app
                case AppVersion.UpdateRecommended:
                    DisplayUpdateRecommendedDialog(appStoreUrl);
                    break;
            }
        }

        private async Task Handle(VersionControlUpdateMessage message)
        {
            await HandleVersionCompatibility(message.VersionCompatibility, message.AppStoreUrl);
        }

        private void DisplayUpdateRecommendedDialog(string appStoreUrl)
        {
            var updateDialog = new DialogOption(GetTranslation("Update"), true);
            // Choosing Update opens the store URL, then hides the dialog that raised the event,
            // using the sender's own DialogId rather than the field.
            updateDialog.SelectionHandler += (object sender, EventArgs e) =>
            {
                _nativeAppService.OpenUrl(appStoreUrl);
                if (sender is DialogOption dialogOption)
                {
                    _processHUDService.HideDialog(dialogOption.DialogId);
                }
            };

            var cancelDialog = new DialogOption(GetTranslation("Cancel"));
            // Cancel hides whatever dialog _dialogId points to when it is clicked.
            cancelDialog.SelectionHandler += OptionsDialog_Cancelation;

            // Stores the new dialog's id so the next message or Cancel can close it.
            _dialogId = _processHUDService.ShowDialog(new OptionsDialogParameters(GetTranslation("NewVersionAvailable"), GetTranslation("ANewVersionOfTheAppIsAvailableWouldYouLikeToUpdateToTheNewVersion"), new List<DialogOption> { updateDialog, cancelDialog }));
        }

        private async Task CancelOperationsAndDisplayUpdateRequiredDialog(string appStoreUrl)
        {
            // Stop any requests against backend
            _logger.Warning("VersionControlService - Stopping ICacheUpdateHelperService to prevent further calls to incompatible API");
            // Stopping cache updates before cancelling keeps new backend calls from starting while
            // existing ones are cancelled.
            _cacheUpdateHelperService.Stop();

            // Disable any other interactions with storage or backend DataContext
            _logger.Warning("VersionControlService - Cancelling all DataContext-related network requests");
            await _dataContextManager.CancelAll();

            // Unlike the single hide done earlier, this closes every open dialog so the
            // required-update dialog is the only one left.
            _processHUDService.HideAllDialogs();

            var updateDialog = new DialogOption(GetTranslation("Update"), true);
            // Update opens the store URL but does not hide the dialog. There is no Cancel option,
            // so the dialog stays in front.
            updateDialog.SelectionHandler += (object sender, EventArgs e) =>
            {
                _nativeAppService.OpenUrl(appStoreUrl);
            };
            var buttons = new List<DialogOption> { updateDialog };

            _dialogId = _processHUDService.ShowDialog(new OptionsDialogParameters(GetTranslation("NewVersionAvailable"), GetTranslation("PleaseDownloadAndInstallTheLatestVersionOfTheApp"), buttons));
        }

         /// <summary>
         /// Reads _dialogId at click time, so it hides the most recently shown dialog.
         /// </summary>
         private void OptionsDialog_Cancelation(object sender, EventArgs args)
         {
             // when user clicks 'cancel' we just hide the dialog
             _processHUDService.HideDialog(_dialogId);
         }

         private string GetTranslation(string key)
         {
             // Looks the key up in the General resources for General.Culture; ResourceManager
             // returns null for a missing key.
             return General.ResourceManager.GetString(key, General.Culture);
         }
    }
}
