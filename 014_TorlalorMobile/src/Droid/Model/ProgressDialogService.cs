using Android.App;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// One progress dialog at a time over the current activity; a new message replaces the text.
    /// </summary>
    internal class ProgressDialogService : IProgressDialogService
    {
        private ProgressDialog dialog;

        public void Show(string message)
        {
            MainActivity.Instance.RunOnUiThread(() =>
            {
                if (dialog == null)
                {
                    dialog = new ProgressDialog(MainActivity.Instance);
                    dialog.SetCancelable(false);
                }

                dialog.SetMessage(message);
                dialog.Show();
            });
        }

        public void Hide()
        {
            MainActivity.Instance.RunOnUiThread(() =>
            {
                dialog?.Dismiss();
                dialog = null;
            });
        }
    }
}
