/*
 * Dialog helpers. ShowProgressBar builds a spinning progress dialog that the user cannot cancel,
 * leaving Show and Dismiss to the caller. AlertWithOK shows a message whose OK button just closes
 * it.
 */
using Android.App;
using Android.Content;

namespace Mark_Attendance
{
    internal class Common
    {
        public ProgressDialog ShowProgressBar(Context context, string message)
        {
            ProgressDialog progressBar = new ProgressDialog(context);
            progressBar.Indeterminate = true;
            progressBar.SetMessage(message);
            progressBar.SetCancelable(false);
            return progressBar;
        }

        public void AlertWithOK(string message, Context context)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetMessage(message);
            alert.SetPositiveButton("OK", (sender, e) => { });
            alert.Create().Show();
        }
    }
}
