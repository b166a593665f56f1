// Stand-in for JimBobBennett.MvvmLight.AppCompat.AppCompatDialogService: MvvmLight's IDialogService
// shown as alert dialogs on the current activity; the task completes when a button is pressed.
using System;
using System.Threading.Tasks;
using Android.App;

namespace GalaSoft.MvvmLight.Views
{
    public class AppCompatDialogService : IDialogService
    {
        public Task ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            return ShowMessage(message, title, buttonText, afterHideCallback);
        }

        public Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            return ShowMessage(error.Message, title, buttonText, afterHideCallback);
        }

        public Task ShowMessage(string message, string title)
        {
            return ShowMessage(message, title, "OK", null);
        }

        public Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            return Show(message, title, buttonText ?? "OK", null, confirmed => afterHideCallback?.Invoke());
        }

        public Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            return Show(message, title, buttonConfirmText ?? "OK", buttonCancelText ?? "Cancel", afterHideCallback);
        }

        public Task ShowMessageBox(string message, string title)
        {
            return ShowMessage(message, title);
        }

        private static Task<bool> Show(string message, string title, string confirmText, string cancelText, Action<bool> afterHideCallback)
        {
            var completion = new TaskCompletionSource<bool>();
            var builder = new AlertDialog.Builder(AppCompatActivityBase.CurrentActivity);
            builder.SetMessage(message);
            if (title != null)
            {
                builder.SetTitle(title);
            }

            builder.SetPositiveButton(confirmText, (s, e) =>
            {
                afterHideCallback?.Invoke(true);
                completion.TrySetResult(true);
            });
            if (cancelText != null)
            {
                builder.SetNegativeButton(cancelText, (s, e) =>
                {
                    afterHideCallback?.Invoke(false);
                    completion.TrySetResult(false);
                });
            }

            builder.Show();
            return completion.Task;
        }
    }
}
