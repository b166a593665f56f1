/*
 * Validates a sign-up form field by field and submits it through the application core. Each check
 * method sets one error-message property to a localized string, or to null when the field passes,
 * then raises ValidationUpdated so the view can reread the messages. The account check reaches the
 * server only after the local format test passes, and its message is set in the asynchronous
 * callback. registry repeats the required-field and matching-password checks, reports failures
 * through handler.Fail instead of the properties, and forwards valid input to registryFB.
 */
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace galratro.application {
    public class RegistryFBViewModel : ViewModelBase {
        public string PrivacyPolicyURL { get { return ApplicationCore.PrivacyPolicyURL; } }
        public string TermsOfServiceURL { get { return ApplicationCore.TermsOfServiceURL; } }

        public event EventHandler ValidationUpdated;
        public string AccountErrMessage { get; private set; }
        public string PasswordErrMessage { get; private set; }
        public string ConfirmPasswordErrMessage { get; private set; }
        public string NicknameErrMessage { get; private set; }

        public RegistryFBViewModel(AppCore core) : base(core) { }

        public void checkAccount(string account) {
            if(string.IsNullOrEmpty(account)) {
                this.AccountErrMessage = ApplicationCore.lang("ERR_ACCOUNT_IS_REQUIRED");
                this.on(ValidationUpdated);
            } else if(!Regex.IsMatch(account, "^(09)([0-9]{8})$")) {
                this.AccountErrMessage = ApplicationCore.lang("ERR_ACCOUNT_PHONE_FORMAT");
                this.on(ValidationUpdated);
            } else {
                // Only a Success callback is supplied here. When it runs, an existing account sets
                // ACCOUNT_IS_EXIST and any other result clears the message.
                ApplicationCore.checkAccount(account, new AppResultHandler {
                    Success = (result) => {
                        var checkResult = (galratro.domain.CheckAccount)result;
                        this.AccountErrMessage = checkResult.is_exist ? ApplicationCore.lang("ACCOUNT_IS_EXIST") : null;
                        this.on(ValidationUpdated);
                    }
                });
            }
        }

        public void checkPassword(string password) {
            if(string.IsNullOrEmpty(password)) {
                this.PasswordErrMessage = ApplicationCore.lang("ERR_PASSWORD_IS_REQUIRED");
                this.on(ValidationUpdated);
            } else if(!Regex.IsMatch(password, "[a-zA-Z0-9]{7,}")) {
                this.PasswordErrMessage = ApplicationCore.lang("ERR_PASSWORD_FORMAT");
                this.on(ValidationUpdated);
            } else {
                this.PasswordErrMessage = string.IsNullOrEmpty(password) ? ApplicationCore.lang("ERR_EMPTY_FIELDS") : null;
                this.on(ValidationUpdated);
            }
        }

        public void checkConfirmPassword(string password, string confirmPassword) {
            // Only password is tested for emptiness. An empty or null confirmPassword with a
            // non-empty password reaches Equals and gets ERR_CONFIRMPASSWORD_INCORRECT.
            if(string.IsNullOrEmpty(password)) {
                this.ConfirmPasswordErrMessage = ApplicationCore.lang("ERR_CONFIRMPASSWORD_IS_REQUIRED");
                this.on(ValidationUpdated);
            } else {
                this.ConfirmPasswordErrMessage = !password.Equals(confirmPassword) ? ApplicationCore.lang("ERR_CONFIRMPASSWORD_INCORRECT") : null;
                this.on(ValidationUpdated);
            }
        }

        public void checkNickname(string nickname) {
            this.NicknameErrMessage = string.IsNullOrEmpty(nickname) ? ApplicationCore.lang("NICKNAME_IS_REQUIRED") : null;
            this.on(ValidationUpdated);
        }

        public void registry(string account, string password, string confirmPassword, string nickname, object avatar, AppResultHandler handler) {
            // Only emptiness and equality are checked here. The phone and password format rules
            // apply only through checkAccount and checkPassword.
            if(string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(nickname)) {
                handler.Fail(new Exception(ApplicationCore.lang("ERR_EMPTY_FIELDS")));
            } else if(!password.Equals(confirmPassword)) {
                handler.Fail(new Exception(ApplicationCore.lang("ERR_CONFIRMPASSWORD_INCORRECT")));
            } else {
                ApplicationCore.registryFB(account, password, nickname, avatar, handler);
            }
        }

        public Dictionary<string, object> profile;
    }
}
