/*
 * A single reusable modal HUD that shows a message with an icon and optional confirm and
 * bug-report buttons, or a non-cancelable spinner, chosen by DialogState. Every public Show
 * overload funnels into the private Show. That method first shows the window, so OnCreate has
 * inflated the layout and located its views, then hides every optional part, builds a new handler
 * that runs the caller's action, and reveals only the parts the state needs. For states with a
 * confirm button the handler is attached to both the button's Click and DismissEvent, so the
 * action runs when the button is tapped and when the dialog is dismissed. TryClose detaches it
 * from DismissEvent first, so closing from code does not run the action.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Com.Instabug.Bug;
using Express.Interfaces.Dialog;
using Express.Resources;
using Java.Lang;
using MvvmCross;
using Serilog;
using Color = Android.Graphics.Color;

namespace Express.Droid.CustomControls
{
    public class HudDialog : Android.App.Dialog, IStandardDialog
    {
        private TextView _tvMessage;
        private TextView _tvErrorMessage;
        private ImageView _ivError;
        private ImageView _ivWarning;
        private ImageView _ivOk;
        private Button _btnConfirm;
        private Button _btnReportBug;
        private ProgressBar _progressBar;
        private EventHandler _hideDialogHandler;

        public HudDialog(Context context) : base(context)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.dialog_view);
            InitControls();
            // Clears the default window background so only the layout draws, and dims what lies
            // behind the dialog to half.
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            Window.SetDimAmount(0.5f);
        }

        public override string ToString()
        {
            // Reads the error text view, so it works only after OnCreate has run InitControls;
            // TryClose logs it.
            return $"[HudDialog] {_tvErrorMessage.Text}";
        }

        private void InitControls()
        {
            _tvMessage = FindViewById<TextView>(Resource.Id.dialog_message);
            // LinkMovementMethod makes links in the HTML set through Html.FromHtml tappable.
            _tvMessage.MovementMethod = new LinkMovementMethod();
            _tvErrorMessage = FindViewById<TextView>(Resource.Id.dialog_error_message);
            _tvErrorMessage.MovementMethod = new LinkMovementMethod();
            _ivError = FindViewById<ImageView>(Resource.Id.dialog_error_icon);
            _ivWarning = FindViewById<ImageView>(Resource.Id.dialog_warning_icon);
            _ivOk = FindViewById<ImageView>(Resource.Id.dialog_success_icon);
            _btnConfirm = FindViewById<Button>(Resource.Id.dialog_confirm_btn);
            _btnReportBug = FindViewById<Button>(Resource.Id.dialog_report_bug_btn);
            _progressBar = FindViewById<ProgressBar>(Resource.Id.dialog_progress);
        }

        public bool TryClose()
        {
            // Detaching before Dismiss keeps a close from code from running the caller's action
            // through DismissEvent.
            DismissEvent -= _hideDialogHandler;
            // Logger is resolved from the MvvmCross container on each call; the null-conditional
            // calls below skip logging if it comes back null.
            var _serilog = Mvx.IoCProvider.Resolve<ILogger>();

            try
            {
                Dismiss();
                return true;
            }
            catch (IllegalArgumentException argEx)
            {
                // An IllegalArgumentException from Dismiss is logged and the dialog is still
                // reported as closed; any other Java exception reports failure.
                _serilog?.Error($"An error occured on dismissing dialog - {argEx.Message}");
                _serilog?.Error($"Closing {this.ToString()}");

                return true;
            }
            catch (Java.Lang.Exception ex)
            {
                _serilog?.Error($"An error occured on dismissing dialog - {ex.Message}");
                return false;
            }
        }

        public void ShowError(string title, System.Action action, string message, bool reportErrorButton = true, bool automatedReportingError = false)
        {
            Show(title, DialogState.Error, action, message, reportErrorButton, automatedReportingError);
        }

        public void Show(string title, System.Action action, string message, DialogState state)
        {
            // This overload never shows the report button, so in Error state the warning icon
            // appears instead of the error icon.
            Show(title, state, action, message, false);
        }

        public void Show(string message, DialogState state, System.Action action)
        {
            // No error text is passed, so the secondary text view stays hidden.
            Show(message, state, action, null);
        }

        private void Show(string userMessage, DialogState state, System.Action action, string errorMessage, bool reportErrorButton = true, bool automatedReportingError = false)
        {
            // The first Show triggers OnCreate, which locates the views used below; a dialog
            // already visible is reconfigured in place.
            if (!IsShowing)
            {
                Show();
            }

            // Resets every optional part to Gone so each state starts from a blank dialog;
            // otherwise parts from the previous state would stay visible.
            HideAllButText();

            // Replaced on each Show after the previous one is detached from Click and DismissEvent;
            // SetConfirmButton adds this handler to both.
            _btnConfirm.Click -= _hideDialogHandler;
            DismissEvent -= _hideDialogHandler;
            _hideDialogHandler = (sender, e) => 
            {
                action?.Invoke();
            };

            // FriendlyMessage and Dismiss show the same warning layout with a Dismiss button.
            // Error adds the error icon and report button, or falls back to the warning icon. Ok
            // shows the success icon and the confirm button without setting its text. Spinner
            // shows only progress.
            switch (state)
            {
                case DialogState.FriendlyMessage:
                    _ivWarning.Visibility = ViewStates.Visible;
                    SetErrorMessageTextView(errorMessage);
                    ConfigureDismissButton();
                    break;
                case DialogState.Error:
                    SetErrorMessageTextView(errorMessage);
                    ConfigureDismissButton();
                    if (reportErrorButton)
                    {
                        ConfigureReportErrorButton(automatedReportingError);
                    }
                    else
                    {
                        _ivWarning.Visibility = ViewStates.Visible;
                    }
                    break;
                case DialogState.Ok:
                    _ivOk.Visibility = ViewStates.Visible;
                    SetConfirmButton();
                    break;
                case DialogState.Spinner:
                    // Only Spinner turns cancelation off; every other state turns it back on
                    // through SetConfirmButton.
                    SetCancelable(false);
                    _progressBar.Visibility = ViewStates.Visible;
                    break;
                case DialogState.Dismiss:
                    _ivWarning.Visibility = ViewStates.Visible;
                    SetErrorMessageTextView(errorMessage);
                    ConfigureDismissButton();
                    break;
                default:
                    // Thrown after the dialog has already been shown and cleared.
                    throw new System.ArgumentOutOfRangeException(nameof(state), state, null);
            }

            // A null message renders as empty text, and the view is hidden.
            _tvMessage.TextFormatted = Html.FromHtml(userMessage ?? string.Empty);
            _tvMessage.Visibility = string.IsNullOrWhiteSpace(userMessage) ? ViewStates.Gone : ViewStates.Visible;

            // Keeps the current handler attached to Click exactly once, so a non-null action runs
            // once per click.
            if (action != null)
            {
                _btnConfirm.Click -= _hideDialogHandler;
                _btnConfirm.Click += _hideDialogHandler;
            }
            else
            {
                // Without an action the confirm button is hidden even in states that revealed it;
                // the handler stays on DismissEvent but invokes nothing.
                _btnConfirm.Visibility = ViewStates.Gone;
            }
        }

        private void SetErrorMessageTextView(string errorMessage)
        {
            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                _tvErrorMessage.Visibility = ViewStates.Gone;
                return;
            }

            _tvErrorMessage.Visibility = ViewStates.Visible;
            _tvErrorMessage.TextFormatted = Html.FromHtml(errorMessage);
        }

        private void SetConfirmButton()
        {
            _btnConfirm.Visibility = ViewStates.Visible;
            // Show has already removed the previous handler from both events, so repeated calls do
            // not stack subscriptions.
            _btnConfirm.Click += _hideDialogHandler;
            DismissEvent += _hideDialogHandler;
            SetCancelable(true);
        }

        private void ConfigureReportErrorButton(bool automatedReportingError)
        {
            _ivError.Visibility = ViewStates.Visible;

            // Automated reporting shows only the error icon, with no manual report button.
            if (automatedReportingError) return;

            _btnReportBug.Text = General.ReportError;
            _btnReportBug.Visibility = ViewStates.Visible;
            // Removing before adding keeps exactly one subscription across repeated Show calls.
            _btnReportBug.Click -= ReportBug_Click;
            _btnReportBug.Click += ReportBug_Click;
        }

        private void ReportBug_Click(object sender, EventArgs e)
        {
            // Opens Instabug's bug reporting UI.
            BugReporting.Show(0);
        }

        private void ConfigureDismissButton()
        {
            SetConfirmButton();
            // Text is set after SetConfirmButton so every Dismiss-style state relabels the button.
            _btnConfirm.Text = General.Dismiss;
        }

        private void HideAllButText()
        {
            _ivError.Visibility = ViewStates.Gone;
            _ivWarning.Visibility = ViewStates.Gone;
            _ivOk.Visibility = ViewStates.Gone;
            _btnReportBug.Visibility = ViewStates.Gone;
            _btnConfirm.Visibility = ViewStates.Gone;
            _progressBar.Visibility = ViewStates.Gone;
            _tvErrorMessage.Visibility = ViewStates.Gone;
        }

        public void FadeIn(bool animated = false)
        {
            // A hidden dialog is shown again with its last content.
            Show();
        }

        public void FadeOut(bool animated = false)
        {
            // Hide keeps the dialog and its state and, unlike Dismiss, does not raise
            // DismissEvent, so the caller's action does not run.
            Hide();
        }
    }
}
