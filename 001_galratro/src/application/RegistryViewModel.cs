/*
 * Validates sign-up fields one at a time; each check writes its error message property and calls
 * on() for ValidationUpdated. The view model then submits the registration to AppCore. A null
 * message means the field passed, except AccountErrMessage, which is empty while the server answer
 * is pending. checkAccount is the only check that calls the server, and registry repeats the empty
 * and confirmation checks itself instead of reading the message properties.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text.RegularExpressions;
using galratro.domain;

using System.Collections.Generic;

namespace galratro.application
{
    public class RegistryViewModel : ViewModelBase
    {
        public string PrivacyPolicyURL
        {
            get
            {
                return ApplicationCore.PrivacyPolicyURL;
            }
        }

        public string TermsOfServiceURL
        {
            get
            {
                return ApplicationCore.TermsOfServiceURL;
            }
        }


        public RegistryViewModel(AppCore core) : base(core)
        {
        }

        public event EventHandler ValidationUpdated;

        public string AccountErrMessage { get; private set; }
        public string PasswordErrMessage { get; private set; }
        public string ConfirmPasswordErrMessage { get; private set; }
        public string NicknameErrMessage { get; private set; }

        public void checkAccount(string account)
        {
            if (string.IsNullOrEmpty(account))
            {
                AccountErrMessage = ApplicationCore.lang("ERR_ACCOUNT_IS_REQUIRED");
                ValidationUpdated.on();
                return;
            }
            // This is the same pattern as the phone number check: exactly ten digits starting with
            // 09, such as "0912345678".
            if (!Regex.IsMatch(account, "^(09)([0-9]{8})$"))
            {
                AccountErrMessage = ApplicationCore.lang("ERR_ACCOUNT_PHONE_FORMAT");
                ValidationUpdated.on();
                return;
            }
            AccountErrMessage = string.Empty;

            // Only Success is supplied. AccountErrMessage becomes ACCOUNT_IS_EXIST when is_exist
            // is true and null otherwise, and ValidationUpdated is called only after the server
            // answers.
            ApplicationCore.checkAccount(account, new AppResultHandler
            {
                Success = (result) =>
            {
                var checkResult = (CheckAccount)result;

                AccountErrMessage = checkResult.is_exist ? ApplicationCore.lang("ACCOUNT_IS_EXIST") : null;
                ValidationUpdated.on();
            }

            });





        }

        public void checkPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                PasswordErrMessage = ApplicationCore.lang("ERR_PASSWORD_IS_REQUIRED");
                ValidationUpdated.on();
                return;
            }
            // The pattern is unanchored, so any run of seven ASCII letters or digits passes:
            // "ab!cdefghij" passes on "cdefghij", while "abc123" fails.
            if (Regex.IsMatch(password, "[a-zA-Z0-9]{7,}") == false)
            {
                PasswordErrMessage = ApplicationCore.lang("ERR_PASSWORD_FORMAT");
                ValidationUpdated.on();
                return;
            }
            PasswordErrMessage = string.IsNullOrEmpty(password) ? ApplicationCore.lang("ERR_EMPTY_FIELDS") : null;
            ValidationUpdated.on();
        }

        public void checkConfirmPassword(string password, string confirmPassword)
        {
            // Only password is tested for empty here. An empty confirmPassword with a non-empty
            // password reaches the Equals check and gets ERR_CONFIRMPASSWORD_INCORRECT.
            if (string.IsNullOrEmpty(password))
            {
                ConfirmPasswordErrMessage = ApplicationCore.lang("ERR_CONFIRMPASSWORD_IS_REQUIRED");
                ValidationUpdated.on();
                return;
            }
            ConfirmPasswordErrMessage = !password.Equals(confirmPassword) ? ApplicationCore.lang("ERR_CONFIRMPASSWORD_INCORRECT") : null;
            ValidationUpdated.on();
        }

        public void checkNickname(string nickname)
        {
            // Only null or empty input fails; no length or character rule applies.
            NicknameErrMessage = string.IsNullOrEmpty(nickname) ? ApplicationCore.lang("NICKNAME_IS_REQUIRED") : null;
            ValidationUpdated.on();
        }

        public void registry(string account, string password, string confirmPassword, string nickname, object avatar, AppResultHandler handler)
        {
            // This is the same gate as registryFB: empty fields first, then an ordinal
            // confirmation match. Either failure goes through handler.Fail without reaching
            // AppCore.
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(nickname))
            {
                handler.Fail(new Exception(ApplicationCore.lang("ERR_EMPTY_FIELDS")));
                return;
            }

            if (!password.Equals(confirmPassword))
            {
                handler.Fail(new Exception(ApplicationCore.lang("ERR_CONFIRMPASSWORD_INCORRECT")));
                return;
            }
            ApplicationCore.registry(account, password, nickname, avatar, handler);

        }

        public Dictionary<string, object> profile;


    }
}
