// Stand-in for android.app.ProgressDialog: a dialog holding a message and progress values.
using System;
using Android.Content;

namespace Android.App
{
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        /// <summary>
        /// Ignores the theme, which Android applies to the dialog.
        /// </summary>
        public ProgressDialog(Context context, int theme) : base(context) { }

        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        /// <summary>
        /// Ignored here; on Android, Horizontal shows a progress bar.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }

        public static ProgressDialog Show(Context context, string title, string message) => Show(context, title, message, false, false);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => Show(context, title, message, indeterminate, false);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var d = new ProgressDialog(context);
            d.SetTitle(title); d.SetMessage(message); d.Indeterminate = indeterminate; d.SetCancelable(cancelable);
            d.Show();
            return d;
        }

        public override string Describe() => base.Describe() + (Indeterminate ? "" : " [" + Progress + "/" + Max + "]");
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }
}
