/*
 * Shows a brief Android toast message over the current main activity.
 */
using Android.Widget;
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.Droid.Model
{
    class ToastDialogService
        : IToastDialogService
    {
        public void Show(string message)
        {
            // Uses the short toast length, so each message disappears quickly.
            Toast.MakeText(Torlalor.Mobile.Droid.Activities.MainActivity.CurrentMainActivity, message, ToastLength.Short).Show();
        }
    }
}
