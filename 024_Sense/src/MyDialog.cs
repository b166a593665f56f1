/*
 * A modal dialog whose result arrives as a task. ShowDialog sets up a TaskCompletionSource and
 * shows the window; a subclass's button handler then sets ret, which dismisses the dialog and
 * completes that task with the value. The constructor builds the caption panel inside an absolute
 * layout and turns off back-key and outside-touch cancelling, so setting ret is how an awaited
 * dialog ends. ShowDialogNonModal shows the window without creating a task, so ret then only
 * records the value.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Sense
{
    /// <summary>
    /// Modal dialog base of the message boxes. The subclass puts its controls into layout below the
    /// caption panel; a button handler writes ret, which closes the dialog and completes ShowDialog
    /// with that result.
    /// </summary>
    public class MyDialog : Dialog
    {
        /// <summary>
        /// The results as the subclasses write them (ret = DialogResult.Yes).
        /// </summary>
        public static class DialogResult
        {
            /// <summary>
            /// Aliases of Sense.DialogResult, so subclass code inside this class can write
            /// DialogResult.Yes.
            /// </summary>
            public const Sense.DialogResult None = Sense.DialogResult.None;
            public const Sense.DialogResult Yes = Sense.DialogResult.Yes;
            public const Sense.DialogResult No = Sense.DialogResult.No;
            public const Sense.DialogResult Ok = Sense.DialogResult.Ok;
            public const Sense.DialogResult Cancel = Sense.DialogResult.Cancel;
            public const Sense.DialogResult Ignore = Sense.DialogResult.Ignore;
        }

        protected ClassAppBase theApp;
        protected AbsoluteLayout layout;
        protected MyPanel panel;
        protected TextView caption;
        private Sense.DialogResult result = Sense.DialogResult.None;
        /// <summary>
        /// Non-null only from ShowDialog until the first ret that is not None; null means no caller
        /// is waiting.
        /// </summary>
        private TaskCompletionSource<Sense.DialogResult> pending;

        public MyDialog(ClassAppBase app, string strCaption) : base(app, Resource.Style.full_screen_dialog)
        {
            theApp = app;
            layout = new AbsoluteLayout(theApp);
            panel = new MyPanel(theApp);
            caption = new TextView(theApp);

            caption.Text = strCaption;
            caption.Gravity = GravityFlags.Center;
            // The caption size is 21 px scaled by the app's font factor; a factor of 1.5 gives
            // 31.5 px.
            caption.SetTextSize(Android.Util.ComplexUnitType.Px, 21f * theApp.fFactorFont);
            caption.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
            caption.SetTextColor(Color.White);
            caption.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            panel.AddView(caption);
            panel.SetBackgroundColor(theApp.BackColorPanel);

            layout.AddView(panel);
            SetContentView(layout);
            SetCancelable(false);
            SetCanceledOnTouchOutside(false);
        }

        /// <summary>
        /// The pressed button's result. Setting it closes the dialog and completes ShowDialog.
        /// </summary>
        protected Sense.DialogResult ret
        {
            get { return result; }
            set
            {
                result = value;
                // Setting None never closes the dialog. pending is cleared before Dismiss, so
                // another assignment made while dismissing cannot complete the task a second time.
                if (pending != null && value != Sense.DialogResult.None)
                {
                    TaskCompletionSource<Sense.DialogResult> done = pending;
                    pending = null;
                    Dismiss();
                    done.TrySetResult(value);
                }
            }
        }

        public Task<Sense.DialogResult> ShowDialog()
        {
            // Reset so that ret reads None until a button is pressed during this showing.
            result = Sense.DialogResult.None;
            pending = new TaskCompletionSource<Sense.DialogResult>();
            Task<Sense.DialogResult> task = pending.Task;
            theApp.HideNavigationBar(Window.DecorView);
            Show();
            return task;
        }

        public void ShowDialogNonModal()
        {
            Show();
        }
    }
}
