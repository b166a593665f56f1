/*
 * Lets the user change their password. Tapping OK sends the old, new and confirmation passwords to
 * the view model's changePassword. Both result callbacks move their UI work onto the main thread
 * with RunOnUiThread. On success a dialog is shown, and its OK button closes the screen; on
 * failure the exception's message is shown. The back button closes the screen without sending
 * anything.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using galratro.application;
using static galratro.application.AppResultHandler;

namespace galratro.droid
{
    [Activity(Label = "MoreFeatureChangePasswordActivity")]
    public class MoreFeatureChangePasswordActivity : ActivityBase
    {
        ImageButton btnBack;
        Button btnOK;
        EditText txtOldPassword, txtNewPassword, txtConfirmPassword;
        MoreFreaturesChangePasswordViewModel model;
        AppCore core;
        /// <summary>
        /// core and model are set before InitUI because the click handlers built there read both
        /// fields when they run.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            core = ApplicationCore.instance;
            model = new MoreFreaturesChangePasswordViewModel(core);
            InitUI();
        }

        void InitUI()
        {
            SetContentView(Resource.Layout.MoreFeaturesChangePassword);

            txtOldPassword = FindViewById<EditText>(Resource.Id.txtOldPassword);
            txtNewPassword = FindViewById<EditText>(Resource.Id.txtNewPassword);
            txtConfirmPassword = FindViewById<EditText>(Resource.Id.txtConfirmPassword);

            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };

            btnOK = FindViewById<Button>(Resource.Id.btnOK);
            // Nothing is checked here: all three raw strings, including empty ones, go to the
            // model, which decides whether the request is valid.
            btnOK.Click += (sender, e) =>
            {
                var oldPassword = txtOldPassword.Text;
                var newPassword = txtNewPassword.Text;
                var confirmPassword = txtConfirmPassword.Text;
                model.changePassword(oldPassword, newPassword, confirmPassword, new AppResultHandler()
                {
                    Success = result =>
                    {
                        // UI work is wrapped in RunOnUiThread so it runs on the main thread
                        // whichever thread the model calls back on.
                        RunOnUiThread(() =>
                        {
                            new AlertDialog.Builder(this)
                                .SetTitle(core.lang("CHANGE_PASSWORD_SUCCESS"))
                                .SetMessage(core.lang("MSG_CHANGE_PASSWORD_SUCCESS"))
                                .SetPositiveButton("OK", (b, d) =>
                                {
                                    // The screen closes only after the user acknowledges the
                                    // success dialog, so the message stays visible until then.
                                    Finish();
                                })
                                .Show();
                        });
                    },
                    Fail = ex =>
                    {
                        RunOnUiThread(() =>
                        {
                            // The title is empty; only the exception's Message text is shown, not
                            // its type or stack.
                            showMessage(string.Empty, ex.Message);
                        });
                    }
                });
            };
        }

        /// <summary>
        /// Disposes the managed wrappers of the views found in InitUI and clears the fields before
        /// the base teardown runs.
        /// </summary>
        protected override void OnDestroy()
        {
            btnBack.Dispose();
            btnBack = null;
            btnOK.Dispose();
            btnOK = null;
            txtOldPassword.Dispose();
            txtOldPassword = null;
            txtNewPassword.Dispose();
            txtNewPassword = null;
            txtConfirmPassword.Dispose();
            txtConfirmPassword = null;
            base.OnDestroy();
        }
    }
}
