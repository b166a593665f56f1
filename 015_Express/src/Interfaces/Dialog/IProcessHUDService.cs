/*
 * Central service for showing and hiding HUD dialogs keyed by string ids. The synchronous
 * ShowDialog overloads return an id that HideDialog, IsDialogUp and GetDialogTaskCompletionSource
 * later take, while the async overloads accept an optional id that defaults to an empty string. It
 * also tracks alerts by ProcessHUDAlertType and can fade out while an async block runs.
 */
using Express.Services.Dialog.Parameters;
using System;
using System.Threading.Tasks;

namespace Express.Interfaces.Dialog
{
    public interface IProcessHUDService
    {
        string ShowDialog(DialogParameters parameters);
        string ShowDialog(OptionsDialogParameters parameters);
        Task ShowDialogDismissibleOnlyByUserAsync(AsyncDialogParameters parameters, string id = "");
        Task ShowDialogAsync(AsyncErrorDialogParameters parameters, string id = "");
        Task ShowDialogAsync(AsyncDialogParameters parameters, string id = "");
        /// <summary>
        /// Password dialogs take no id and return a string result.
        /// </summary>
        Task<string> ShowDialogAsync(AsyncPasswordDialogParameters parameters);
        /// <summary>
        /// Generic over T, so a caller can fetch a completion source whose result type matches the
        /// dialog stored under that id.
        /// </summary>
        TaskCompletionSource<T> GetDialogTaskCompletionSource<T>(string id);
        void HideDialog(string id);
        void HideAllDialogs();
        bool IsDialogUp(string id);
        Task FadeOutUntilBlockExecutionAsync(bool animated, Func<Task> block);
        void AddListingsFound(System.Collections.IEnumerable listings);
        bool IsAlreadyAlertingUserAbout(ProcessHUDAlertType alertType);
        /// <summary>
        /// Async counterpart to IsAlreadyAlertingUserAbout, taking the same alert type.
        /// </summary>
        Task<bool> IsAlreadyAlertingUserAboutIssueAsync(ProcessHUDAlertType alertType);
        void HideAlert(ProcessHUDAlertType alertType);
        Task ShowAndHideAlertAsync(ProcessHUDAlertType alertType);
    }
}
