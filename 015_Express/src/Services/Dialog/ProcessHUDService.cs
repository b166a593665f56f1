/*
 * Shows and tracks HUD dialogs, while subclasses build the views through the three abstract
 * factory methods. Every shown dialog becomes a task in one list under a non-blank id, and hiding
 * by id closes the view and drops it from the list. The synchronous shows return that id and leave
 * closing to the caller. The async shows close after their duration, after the default HUD time,
 * or when a dismissal completes the task. Error dialogs are limited to one at a time and first
 * hide the other dialogs. FadeOutUntilBlockExecutionAsync holds back async shows until its block
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Resources;
using Express.Services.Data;
using Express.Services.Dialog.Parameters;
using Serilog;

namespace Express.Services.Dialog
{
    public abstract class ProcessHUDService : IProcessHUDService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Dialogs currently shown. Entries are added by the CreateDialogTask overloads and removed
        /// only when TryClose returns true. A dialog that will not close stays listed and still
        /// blocks its id.
        /// </summary>
        private readonly IList<IDialogTask> _dialogTaskList;
        private readonly IInstabugService _instabugService;
        private readonly IWebSettingsService _webSettingsService;
        /// <summary>
        /// Set by Wait and cleared by Release; while it is true, the standard and error async shows
        /// wait before doing anything.
        /// </summary>
        private bool _waitForExternalService;
        /// <summary>
        /// Holds the id of the error dialog on screen; while that dialog is listed, further error
        /// dialogs are dropped rather than stacked.
        /// </summary>
        private string _activeErrorTaskId;

        protected ProcessHUDService(ILogger logger, IInstabugService instabugService, IWebSettingsService webSettingsService)
        {
            _logger = logger;
            _dialogTaskList = new List<IDialogTask>();
            _instabugService = instabugService;
            _webSettingsService = webSettingsService;
        }

        private async Task WaitForExternalService()
        {
            if (!_waitForExternalService)
            {
                return;
            }

            _logger.Information("Start waiting for external service.");
            // Polled every 2000 ms, so a show queued during a block can start up to two seconds
            // after Release.
            while (_waitForExternalService)
            {
                await Task.Delay(2000);
            }
            _logger.Information("HUD Service has been released");
        }

        private void Wait()
        {
            _waitForExternalService = true;
        }

        private void Release()
        {
            _waitForExternalService = false;
        }

        public void HideDialog(string id)
        {
            _logger.Information("HideSpinner " + id);
            // An id that is not listed is ignored, so a second hide of the same id does nothing.
            var dialogTask = _dialogTaskList.FirstOrDefault(arg => arg.Id == id);
            if (dialogTask == null)
            {
                return;
            }
            if (dialogTask.TryClose())
            {
                _dialogTaskList.Remove(dialogTask);
            }
        }

        /// <summary>
        /// Looks the task up as a DialogTask&lt;TResult&gt;; a listed task of another result type,
        /// or a non-generic one, is left untouched.
        /// </summary>
        private void HideDialog<TResult>(string id, TResult result)
        {
            var dialogTask = _dialogTaskList.FirstOrDefault(arg => arg.Id == id) as DialogTask<TResult>;
            if (dialogTask == null)
            {
                return;
            }
            if (dialogTask.TryClose())
            {
                dialogTask.Result = result;
                _dialogTaskList.Remove(dialogTask);
            }
        }

        public string ShowDialog(DialogParameters parameters)
        {
            // Only a null title gets the Loading text; an empty string is shown as is.
            if (parameters.Title == null)
            {
                parameters.Title = GetTranslation("Loading");
            }
            _logger.Information("ShowDialogWithTitle " + parameters.Title);
            var standardDialog = CreateStandardDialog();
            // The dialog has no dismiss action and no timer. It stays until HideDialog is called
            // with the returned id, as JobDeepLink does around its fetch.
            var dialogTask = CreateDialogTask(standardDialog);

            standardDialog.Show(parameters.Title, parameters.Type, null);
            return dialogTask.Id;
        }

        public async Task ShowDialogDismissibleOnlyByUserAsync(AsyncDialogParameters parameters, string id = "")
        {
            // Sets DismissByUser on the task, so HideAllDialogs passes over this dialog.
            await ShowStandardDialog(parameters, true, id);
        }

        public async Task ShowDialogAsync(AsyncDialogParameters parameters, string id = "")
        {
            await ShowStandardDialog(parameters, false, id);
        }

        private async Task ShowStandardDialog(AsyncDialogParameters parameters, bool dismissOnlyByUser, string id)
        {
            await WaitForExternalService();
            // Every listed task has a non-blank id, because blank ids are replaced with GUIDs. So
            // the default empty id never matches, and only a caller-chosen id prevents a repeat
            // show.
            if (IsDialogUp(id))
            {
                return;
            }

            _logger.Information($"ShowDialogAsync {parameters.Title} {parameters.Type}");
            var standardDialog = CreateStandardDialog();
            var dialogTask = CreateDialogTask<bool>(id, standardDialog, dismissOnlyByUser);
            Action dismissAction = null;
            // Only Dismiss dialogs, and HUDDismissible ones without a duration, get an action that
            // hides them; other types are passed a null action.
            if (parameters.Type == DialogState.Dismiss || (parameters.Type == DialogState.HUDDismissible && parameters.Duration <= 0))
            {
                dismissAction = () => HideDialog(dialogTask.Id, true);
            }

            if (parameters is AsyncTitleMessageDismissDialogParameters alertDialogParameters)
            {
                standardDialog.Show(parameters.Title, dismissAction, alertDialogParameters.Message, alertDialogParameters.Type);
            }
            else
            {
                standardDialog.Show(parameters.Title, parameters.Type, dismissAction);
            }

            // A positive duration comes before the type: Duration 3000 closes a HUDDismissible
            // dialog after 3000 ms instead of waiting for a dismissal. Without a duration, Error,
            // HUDDismissible and Dismiss wait for the task's completion source, and other types
            // close after ProcessHUDConstants.DefaultHUDTime.
            if (parameters.Duration > 0)
            {
                await CloseDialogAfterTime(parameters.Duration, dialogTask.Id, true);
            }
            else if (parameters.Type == DialogState.Error || parameters.Type == DialogState.HUDDismissible || parameters.Type == DialogState.Dismiss)
            {
                await dialogTask.TaskCompletionSource.Task;
            }
            else
            {
                await CloseDialogAfterTime(ProcessHUDConstants.DefaultHUDTime, dialogTask.Id, true);
            }
        }

        public async Task ShowDialogAsync(AsyncErrorDialogParameters parameters, string id = "")
        {
            await WaitForExternalService();
            // A repeat of the same id, or any new error while the claimed one is still listed, is
            // dropped before anything is logged.
            if (IsDialogUp(id) || IsDialogUp(_activeErrorTaskId))
            {
                return;
            }

            // Claimed before the awaits below so a second error arriving meanwhile is rejected;
            // cleared on each completion path, and when showing the dialog throws.
            _activeErrorTaskId = string.IsNullOrWhiteSpace(id) ? Guid.NewGuid().ToString() : id;
            // Runs before the error task is created, so the new dialog is not among those hidden;
            // dialogs shown with DismissByUser stay up.
            HideAllDialogs();
            _logger.Information($"ShowErrorAsync {parameters.Title} {parameters.Type}");
            var dialog = CreateStandardDialog();
            var dialogTask = CreateDialogTask<bool>(_activeErrorTaskId, dialog);
            Action dismissAction = null;
            // A caller's DismissHandler runs first and then the dialog is hidden. Without one,
            // Dismiss, Error and untimed HUDDismissible types get a plain hide action.
            if (parameters.DismissHandler != null)
            {
                dismissAction = () =>
                {
                    parameters.DismissHandler.Invoke(this, EventArgs.Empty);
                    HideDialog(dialogTask.Id, true);
                };
            }
            else if (parameters.Type == DialogState.Dismiss || parameters.Type == DialogState.Error ||
                     (parameters.Type == DialogState.HUDDismissible && parameters.Duration <= 0))
            {
                dismissAction = () => HideDialog(dialogTask.Id, true);
            }
            try
            {
                var settingsResponse = await _webSettingsService.GetCachedSettings();
                // A missing setting, an unparsable value or a null settings response all give
                // false; "true" in any letter case gives true.
                bool.TryParse(settingsResponse?.TryGetValue(SettingType.AutomatedReportingOfSystemError), out var automatedReportingState);
                // Called after the settings read, so the empty-title text matches the reporting
                // state shown in the dialog.
                parameters.UpdateTitleAndMessage(automatedReportingState);
                // The report is awaited before the dialog appears, so a slow report delays the
                // error on screen.
                await _instabugService.ReportError(parameters.InstabugErrorData);
                dialog.ShowError(parameters.Title, dismissAction, parameters.Message, parameters.ReportErrorButton, automatedReportingState);
            }
            catch
            {
                // A settings read, report or show that throws leaves no dialog on screen: its task
                // is dropped and the claim freed, so later errors are not all suppressed.
                HideDialog(dialogTask.Id, true);
                _activeErrorTaskId = "";
                throw;
            }
            // These are the same three ways to finish as the standard show; each frees the error
            // claim once its wait ends.
            if (parameters.Duration > 0)
            {
                await CloseDialogAfterTime(parameters.Duration, dialogTask.Id, true);
                _activeErrorTaskId = "";
            }
            else if (parameters.Type == DialogState.Error || parameters.Type == DialogState.HUDDismissible || parameters.Type == DialogState.Dismiss)
            {
                await dialogTask.TaskCompletionSource.Task;
                _activeErrorTaskId = "";
            }
            else
            {
                await CloseDialogAfterTime(ProcessHUDConstants.DefaultHUDTime, dialogTask.Id, true);
                _activeErrorTaskId = "";
            }
        }

        private DialogTask CreateDialogTask(IDialog standardDialog)
        {
            var id = Guid.NewGuid().ToString();
            var task = new DialogTask(standardDialog, id);
            _dialogTaskList.Add(task);
            return task;
        }

        private DialogTask<T> CreateDialogTask<T>(string id, IDialog standardDialog, bool dismissOnlyByUser = false)
        {
            // A null, empty or whitespace id is replaced by a GUID; any other id is used as given,
            // even if it is already listed.
            var taskId = id;
            if (string.IsNullOrWhiteSpace(taskId))
            {
                taskId = Guid.NewGuid().ToString();
            }
            var task = new DialogTask<T>(standardDialog, taskId)
            {
                DismissByUser = dismissOnlyByUser
            };
            _dialogTaskList.Add(task);
            return task;
        }

        public TaskCompletionSource<T> GetDialogTaskCompletionSource<T>(string id)
        {
            // Returns null when no task has the id, or when that task's result type is not T.
            var dialogTask = _dialogTaskList.FirstOrDefault(arg => arg.Id == id) as DialogTask<T>;
            if (dialogTask != null)
            {
                return dialogTask.TaskCompletionSource;
            }
            return null;
        }

        private string GetTranslation(string key)
        {
            return General.ResourceManager.GetString(key, General.Culture);
        }

        private async Task CloseDialogAfterTime<TResult>(int time, string id, TResult result)
        {
            // ConfigureAwait(true) resumes on the captured context, so the hide runs back on the
            // caller's context, such as the UI thread.
            await Task.Delay(time).ConfigureAwait(true);
            HideDialog(id, result);
        }

        public async Task<string> ShowDialogAsync(AsyncPasswordDialogParameters parameters)
        {
            // Does not wait for an external-service block and has no id to dedupe on. The dialog
            // gets the completion source itself, and the returned string is whatever completes it.
            IPasswordDialog passwordDialog = CreatePasswordDialog();
            DialogTask<string> dialogTask = CreateDialogTask<string>(string.Empty, passwordDialog);
            passwordDialog.Message = parameters.Message;
            passwordDialog.Title = parameters.Title;
            passwordDialog.KeyboardType = parameters.KeyboardType;
            passwordDialog.BackButtonActive = parameters.DenyEnabled;
            passwordDialog.ConfirmTitle = parameters.ConfirmTitle ?? GetTranslation("OK");
            passwordDialog.DenyTitle = parameters.DenyTitle ?? GetTranslation("Cancel");
            passwordDialog.Show(dialogTask.TaskCompletionSource);

            return await dialogTask.TaskCompletionSource.Task;
        }

        public string ShowDialog(OptionsDialogParameters parameters)
        {
            var optionsDialog = CreateOptionsDialog();
            var dialogTask = CreateDialogTask(optionsDialog);
            // Every option is stamped with this dialog's id before the view receives the options.
            foreach (var option in parameters.Options)
            {
                option.DialogId = dialogTask.Id;
            }

            optionsDialog.Title = parameters.Title;
            optionsDialog.Message = parameters.Message;
            optionsDialog.Options = parameters.Options;
            optionsDialog.TapOutsideHandler = parameters.TapOutsideHandler;

            optionsDialog.Show(parameters.Vertical);
            
            // As with the spinner show, nothing here closes this dialog; the returned id is needed
            // to hide it.
            return dialogTask.Id;
        }

        public void HideAllDialogs()
        {
            // ToList takes a copy first because HideDialog removes entries from the list; removing
            // while enumerating the list itself would throw InvalidOperationException.
            foreach (var dialogTask in _dialogTaskList.Where(x => !x.DismissByUser).ToList())
            {
                HideDialog(dialogTask.Id);
            }
        }

        private void FadeOutAllDialogs(bool animated)
        {
            // Only dialogs implementing IStandardDialog are faded; the others stay as they are.
            foreach (var dialogTask in _dialogTaskList.Where(t => t.Dialog is IStandardDialog))
            {
                ((IStandardDialog)dialogTask.Dialog).FadeOut(animated);
            }
        }

        private void FadeInAllDialogs(bool animated)
        {
            foreach (var dialogTask in _dialogTaskList.Where(t => t.Dialog is IStandardDialog))
            {
                ((IStandardDialog)dialogTask.Dialog).FadeIn(animated);
            }
        }

        public bool IsDialogUp(string id)
        {
            return _dialogTaskList.Any(x => string.Equals(x.Id, id));
        }

        /// <summary>
        /// Dialogs are faded out and async shows held back while the block runs. If the block
        /// throws, the service is still released and the dialogs faded in before the failure goes on.
        /// </summary>
        public async System.Threading.Tasks.Task FadeOutUntilBlockExecutionAsync(bool animated, Func<System.Threading.Tasks.Task> block)
        {
            // The sync spinner and options shows and the password show do not wait, so they can
            // still appear during the block.
            FadeOutAllDialogs(animated);
            Wait();
            try
            {
                await block();
            }
            finally
            {
                Release();
                FadeInAllDialogs(animated);
            }
        }

        /// <summary>
        /// Alerts shown now; an alert type leaves the set when it is hidden or its banner closes.
        /// </summary>
        private readonly HashSet<ProcessHUDAlertType> _activeAlerts = new HashSet<ProcessHUDAlertType>();

        /// <summary>
        /// Does nothing with the listings it is given (no count is kept).
        /// </summary>
        public void AddListingsFound(System.Collections.IEnumerable listings)
        {
        }

        /// <summary>
        /// True only while ShowAndHideAlertAsync is running for that type, unless HideAlert removed
        /// it first.
        /// </summary>
        public bool IsAlreadyAlertingUserAbout(ProcessHUDAlertType alertType) => _activeAlerts.Contains(alertType);

        public Task<bool> IsAlreadyAlertingUserAboutIssueAsync(ProcessHUDAlertType alertType) => Task.FromResult(IsAlreadyAlertingUserAbout(alertType));

        public void HideAlert(ProcessHUDAlertType alertType)
        {
            _activeAlerts.Remove(alertType);
        }

        /// <summary>
        /// Shows the banner of the alert for the default HUD time, then hides it.
        /// </summary>
        public async Task ShowAndHideAlertAsync(ProcessHUDAlertType alertType)
        {
            // Marked before the await, so checks made while the banner is up see it.
            _activeAlerts.Add(alertType);
            try
            {
                // Location gets the location-disabled text, and every other alert type gets the
                // push-notification text. The Ok parameters go to the standard async show with
                // their type replaced by FriendlyMessage. With a positive Duration, the banner
                // closes after ProcessHUDConstants.DefaultHUDTime.
                var text = alertType == ProcessHUDAlertType.Location
                    ? General.ItAppearsYourLocationIsDisabled
                    : General.EnablePushNotifications;
                await ShowDialogAsync(new AsyncOkDialogParameters(text) { Type = DialogState.FriendlyMessage, Duration = ProcessHUDConstants.DefaultHUDTime });
            }
            finally
            {
                _activeAlerts.Remove(alertType);
            }
        }

        /// <summary>
        /// Each show calls one of these factories and keeps the returned view in its task until it
        /// is hidden.
        /// </summary>
        protected abstract IStandardDialog CreateStandardDialog();

        protected abstract IOptionsDialog CreateOptionsDialog();

        protected abstract IPasswordDialog CreatePasswordDialog();
    }
}
