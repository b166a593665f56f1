/*
 * Runs the screen where a user replaces a default password. The view model checks the new
 * password, its confirmation and a phone number as those fields change, then raises
 * ValidationUpdated. That redraws the field errors and enables Confirm only when no error is
 * reported and the policy box is ticked. Confirm sends the default and new passwords to the model;
 * on success a message is shown, and once it is dismissed the profile screen opens, with the phone
 * number if one was typed. The policy and terms labels open WebViewActivity with a title and an
 * address taken from the model.
 */
using Android.Content;
using galratro.application;
using System;

namespace galratro.droid
{
    [Android.App.Activity(Label = "ChangeDefaultPasswordActivity")]
    public class ChangeDefaultPasswordActivity : ActivityBase
    {
        /// <summary>
        /// Holds the validation state; updateView reads only its three error message properties to
        /// set the field errors and decide whether Confirm is usable.
        /// </summary>
        private ChangeDefaultPasswordViewModel model;

        private Android.Widget.TextView txtPrivatePolicy; 
        private Android.Widget.TextView txtPolicyAnd; 
        private Android.Widget.TextView txtPrivateProvision;

        private Android.Widget.TextView txtDafaultPasswordChangeInfo;
        private Android.Widget.TextView txtStep;

        private CustomEditText txtPhone;
        private CustomEditText txtNewPassword;
        private CustomEditText txtPassword;
        private CustomEditText txtConfirmPassword;

        private Android.Widget.Button btnNext;
        private Android.Widget.Button btnPre;
        private Android.Widget.CheckBox btnPolicy;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            model = new ChangeDefaultPasswordViewModel(ApplicationCore.instance);

            // A validation result from the model, whichever field caused it, redraws all three
            // error fields and the Confirm state together.
            model.ValidationUpdated += (b, d) =>
            {
                updateView();
            };
            this.registViewModel(model);

            // InitUI must run before InitEventHandler and the Click subscriptions below, since
            // they attach to the widgets it looks up.
            InitUI();
            InitEventHandler();

            this.btnPre.Click += (object sender, EventArgs e) =>
            {
                Finish();
            };

            this.btnNext.Click += (sender, e) =>
            {
                // The model checks the confirmation only when it is edited, so an empty
                // confirmation is rejected here before any request is made.
                if (String.IsNullOrEmpty(this.txtConfirmPassword.Text))
                {
                    this.showErrorMessage(ApplicationCore.instance.lang("ERR_CONFIRMPASSWORD_IS_REQUIRED"));
                     
                }
                else
                {
                    // Only the default and new passwords go to the model. The confirmation was
                    // already compared in OnValidate, and the phone number is not part of this
                    // request.
                    model.changePassword(this.txtPassword.Text,
                                        this.txtNewPassword.Text,
                                        new AppResultHandler { 
                                            Success = (object result) => {
                                                // The next screen opens from the message's dismissal
                                                // callback, so the user sees the success message
                                                // first. This activity does not call Finish, so it
                                                // stays beneath the profile screen.
                                                this.showMessage(null,
                                                                ApplicationCore.instance.lang("Change_Password_Success_Msg"), () => {
                                                                    Intent intent = new Intent(this, typeof(SetProfileActivity));
                           
                                                                    // An empty phone field adds no "phone" extra, so the
                                                                    // profile screen receives one only when a number was
                                                                    // typed.
                                                                    if (!String.IsNullOrEmpty(this.txtPhone.Text))
                                                                    {
                                                                        intent.PutExtra("phone", this.txtPhone.Text);
                                                                    }

                                                                    this.StartActivity(intent);
                                                });
                                            },
                                            Fail = (Exception ex) => {
                                                // A failure shows only the exception's message.
                                                // Nothing disables Confirm, so the user can try
                                                // again.
                                                this.showErrorMessage(ex.Message);
                                            }
                                        });
                }
            };
        }

        private void InitUI()
        {
            SetContentView(Resource.Layout.ChangeDefaultPasswordPage);

            this.btnNext = FindViewById<Android.Widget.Button>(Resource.Id.btn_Next);
            this.btnPre = FindViewById<Android.Widget.Button>(Resource.Id.btn_Pre);
            this.btnPolicy = FindViewById<Android.Widget.CheckBox>(Resource.Id.btn_policy);

            this.txtPolicyAnd = FindViewById<Android.Widget.TextView>(Resource.Id.txt_policy_and);
            this.txtPrivatePolicy = FindViewById<Android.Widget.TextView>(Resource.Id.txt_policy);
            this.txtPrivateProvision = FindViewById<Android.Widget.TextView>(Resource.Id.txt_agreement);

            this.txtDafaultPasswordChangeInfo = FindViewById<Android.Widget.TextView>(Resource.Id.txt_inputpass_tips);
            this.txtStep = FindViewById<Android.Widget.TextView>(Resource.Id.txt_step);

            this.txtPhone = FindViewById<CustomEditText>(Resource.Id.edt_PhoneNumber);
            this.txtPassword = FindViewById<CustomEditText>(Resource.Id.edt_Password);
            this.txtNewPassword = FindViewById<CustomEditText>(Resource.Id.edt_NewPassword);
            this.txtConfirmPassword = FindViewById<CustomEditText>(Resource.Id.edt_ConfirmPassword);

            // Starts disabled; only updateView enables it, after a validation event or a tick of
            // the policy box.
            this.btnNext.Enabled = false;

            this.btnNext.Text = ApplicationCore.instance.lang("Confirm");
            this.btnPre.Text = ApplicationCore.instance.lang("Back");

            this.btnPolicy.Text = ApplicationCore.instance.lang("PolicyAgree");
            this.txtPolicyAnd.Text = ApplicationCore.instance.lang("And");
            // These two labels show localized link text and, through InitEventHandler, open the
            // matching page when tapped.
            this.txtPrivatePolicy.Text = ApplicationCore.instance.lang("PrivacyPolicyURL");
            this.txtPrivateProvision.Text = ApplicationCore.instance.lang("TermsOfServiceURL");

            // Hints go on the inner txtText view of each CustomEditText rather than on the control
            // itself.
            this.txtPhone.txtText.Hint = ApplicationCore.instance.lang("PHONE_NUMBER");
            this.txtPassword.txtText.Hint = ApplicationCore.instance.lang("DEFAULT_PASSWORD");
            this.txtNewPassword.txtText.Hint = ApplicationCore.instance.lang("NEW_PASSWORD");
            this.txtConfirmPassword.txtText.Hint = ApplicationCore.instance.lang("CONFIRM_PASSWORD");

            this.txtDafaultPasswordChangeInfo.Text = ApplicationCore.instance.lang("DEFAULT_PASSWORD_CHANGE_INFO");
            this.txtStep.Text = ApplicationCore.instance.lang("DEFAULT_PASSWORD_CHANGE");
        }


        private void InitEventHandler()
        {
            // All four fields share one handler, which uses the sender to decide which model
            // checks to run.
            this.txtPassword.TextChanged += new EventHandler(OnValidate);
            this.txtNewPassword.TextChanged += new EventHandler(OnValidate);
            this.txtConfirmPassword.TextChanged += new EventHandler(OnValidate);
            this.txtPhone.TextChanged += new EventHandler(OnValidate);
            // Ticking or unticking the policy box changes no model state, so the Confirm state is
            // recomputed here directly.
            this.btnPolicy.Click += (b, d) =>
            {
                updateView();
            };

            this.txtPrivatePolicy.Click += new EventHandler(GoToPrivacyPolicy);
            this.txtPrivateProvision.Click += new EventHandler(GoToTermsOfServiceURL);
        }

        private void OnValidate(object sender, EventArgs e)
        {
            // Example: typing in the new password while the confirmation holds "abc" runs both
            // verifyPassword and verifyConfirmPassword; with the confirmation empty, only
            // verifyPassword runs. Edits to the default-password field match no branch and start
            // no check.
            if (sender == this.txtNewPassword)
            {
                model.verifyPassword(this.txtNewPassword.Text);
            }

            if (sender == this.txtConfirmPassword
                || (sender == this.txtNewPassword && !String.IsNullOrEmpty(this.txtConfirmPassword.Text)))
            {
                // The confirmation is checked against the current new password, and editing the
                // new password later rechecks a confirmation already typed.
                model.verifyConfirmPassword(this.txtNewPassword.Text, 
                                            this.txtConfirmPassword.Text);
            }
            
            if (sender == this.txtPhone)
            {
                model.verifyPhone(this.txtPhone.Text);
            }
        }

        private void updateView()
        {
            this.txtNewPassword.setError(this.model.PasswordErrorMessage);
            this.txtConfirmPassword.setError(this.model.ConfirmPasswordErrorMessage);
            this.txtPhone.setError(this.model.PhoneErrorMessage);

            // Example: with no error messages but the policy box unticked, Confirm stays disabled;
            // ticking the box alone then enables it.
            this.btnNext.Enabled = String.IsNullOrEmpty(this.model.PasswordErrorMessage)
                                && String.IsNullOrEmpty(this.model.ConfirmPasswordErrorMessage)
                                && String.IsNullOrEmpty(this.model.PhoneErrorMessage)
                                && this.btnPolicy.Checked;
        }

        /// <summary>
        /// WebViewActivity reads the "title" and "url" extras; the title is the same localized
        /// string shown on the label.
        /// </summary>
        public void GoToPrivacyPolicy(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(WebViewActivity));
            intent.PutExtra("title", ApplicationCore.instance.lang("PrivacyPolicyURL"));
            intent.PutExtra("url", this.model.PrivacyPolicyURL);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Works like GoToPrivacyPolicy, but uses the terms-of-service label and address.
        /// </summary>
        public void GoToTermsOfServiceURL(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(WebViewActivity));
            intent.PutExtra("title", ApplicationCore.instance.lang("TermsOfServiceURL"));
            intent.PutExtra("url", this.model.TermsOfServiceURL);
            this.StartActivity(intent);
        }
    }
}
