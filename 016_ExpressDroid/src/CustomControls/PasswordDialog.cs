/*
 * A modal text-entry dialog whose result is delivered through a TaskCompletionSource. Confirm or
 * the keyboard's Done action gives the entered text; deny, the in-layout back button, the system
 * back key or cancel give null. Callers set the title, message, button labels, keyboard type and
 * back-button flag before Show, because Show reads them once while wiring the views. TrySetResult
 * is used everywhere, so only the first outcome counts.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Express.Interfaces.Dialog;
using Express.Resources;
using Serilog;

namespace Express.Droid.CustomControls
{
    public class PasswordDialog : Android.App.Dialog, IPasswordDialog
    {
        private TaskCompletionSource<string> _taskCompletionSource;

        public string Title {get; set;}
        public string Message { get; set; }
        public string ConfirmTitle { get; set; }
        public string DenyTitle { get; set; }
        public SoftKeyboardType KeyboardType { get; set; }
        public bool BackButtonActive { get; set; }

        public void Show(TaskCompletionSource<string> taskCompletionSource)
        {
            // Showing first runs OnCreate, which sets the layout, so the FindViewById calls below
            // find their views.
            Show();

            _taskCompletionSource = taskCompletionSource;
            FindViewById<TextView>(Resource.Id.title).Text = Title;
            var message = FindViewById<TextView>(Resource.Id.message);

            // A null or empty message hides the message view instead of leaving a blank line.
            if (Message != null && !Message.Equals(""))
            {
                message.Text = Message;
            }
            else
            {
                message.Visibility = Android.Views.ViewStates.Gone;
            }

            var defaultBackButton = FindViewById<Android.Views.View>(Resource.Id.defaultBackButton);

            if (!BackButtonActive)
            {
                defaultBackButton.Visibility = Android.Views.ViewStates.Gone;
            }
        
            var etPasswordField = FindViewById<EditText>(Resource.Id.passwordInputText);

            switch (KeyboardType)
            {
                case SoftKeyboardType.Qwerty:
                    break;
                case SoftKeyboardType.Number:
                    // Numeric password input; Qwerty keeps the input type from the layout.
                    etPasswordField.SetRawInputType(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword);
                    break;
            }

            etPasswordField.EditorAction += (sender, args) =>
            {
                // Only Done is consumed and completes the task; other editor actions keep their
                // default handling.
                args.Handled = args.ActionId == Android.Views.InputMethods.ImeAction.Done;
                if (args.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    taskCompletionSource.TrySetResult(etPasswordField.Text);
                    Dismiss();
                }
            };
        
            var confirmButton = FindViewById<TextView>(Resource.Id.confirmButton);
            confirmButton.Visibility = Android.Views.ViewStates.Visible;
            confirmButton.Text = string.IsNullOrEmpty(ConfirmTitle) ? General.OK : ConfirmTitle;
            confirmButton.Click += (e, args) =>
            {
                taskCompletionSource.TrySetResult(etPasswordField.Text);
                Dismiss();
            };
            
            var denyButton = FindViewById<TextView>(Resource.Id.denyButton);
            denyButton.Text = string.IsNullOrEmpty(DenyTitle) ? General.Cancel : DenyTitle;
            denyButton.Click += (e, args) =>
            {
                taskCompletionSource.TrySetResult(null);
                Dismiss();
            };

            defaultBackButton.Click += (e, args) =>
            {
                taskCompletionSource.TrySetResult(null); 
                Dismiss();
            };
        }
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetCancelable(true);
            // Cancel completes the task with null; the null check covers a cancel before Show has
            // stored the source.
            CancelEvent += (sender, args) => _taskCompletionSource?.TrySetResult(null);
            SetContentView(Resource.Layout.password_dialog);
        }

        public override void OnBackPressed()
        {
            // Replaces the default back handling, which would cancel; Show must already have
            // stored the task source.
            GoBack();
        }
        
        private void GoBack()
        {
            _taskCompletionSource.TrySetResult(null); 
            Dismiss();
        }
        
        public bool TryClose()
        {
            // Dismiss does not raise CancelEvent, so this closes without completing the task
            // source.
            Dismiss();
            return true;
        }

        public PasswordDialog(Android.Content.Context context, int themeResId) : base(context, themeResId)
        {
            // Transparent window background so only the layout's content is drawn.
            Window?.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        }
    }
}
