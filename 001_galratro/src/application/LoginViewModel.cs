/*
 * Validates the account and password fields for login, calls AppCore.login when both are present,
 * and stores or reads back a remembered account. The constructor subscribes to
 * AppCore.LoginChecked and copies AppLoginState before calling on() for this view model's own
 * LoginChecked, so readers see the new state. Both error messages start empty and are rewritten by
 * each check.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;
using galratro.domain;

namespace galratro.application
{
	public class LoginViewModel:ViewModelBase
	{
        public event EventHandler LoginChecked;
        public LoginState AppLoginState { get; private set; }

		public LoginViewModel (AppCore core):base(core)
		{
			AccountErrorMessage = string.Empty;
			PasswordErrorMessage = string.Empty;
            ApplicationCore.LoginChecked += (sender, e) => {
                AppLoginState = ApplicationCore.AppLoginState;
                LoginChecked.on();
            };
		}
        public bool Remember { get; set; }
       
		public string AccountErrorMessage { get; private set; }
		public string PasswordErrorMessage { get; private set; }

		public event EventHandler ValidationUpdated;

		public void verifyAccount(string account)
		{
			checkAccountFormat (account);
			ValidationUpdated.on();
		}

		public void verifyPassword(string account,string password)
		{
			checkPasswordFormat (account,password);
			ValidationUpdated.on();
		}

		bool checkAccountFormat(string account)
		{
			if (string.IsNullOrEmpty (account)) {
				AccountErrorMessage = ApplicationCore.lang ("ERR_ACCOUNT_IS_REQUIRED");
				return false;
			} 

			AccountErrorMessage = string.Empty;

			return true;
		}
		bool checkPasswordFormat (string account,string password)
		{

			if (string.IsNullOrEmpty (password)) {
				PasswordErrorMessage = ApplicationCore.lang ("ERR_PASSWORD_IS_REQUIRED");
				return false;
			} 

			PasswordErrorMessage = string.Empty;
			return true;
		}


		public void login(string account,string password,AppResultHandler handler)
		{
			// Both checks run before the test, so both error messages refresh even when the
			// account check fails.
			bool checkAccountFormat = this.checkAccountFormat (account);
			bool checkPasswordFormat = this.checkPasswordFormat (account,password);
			
			if (checkAccountFormat && checkPasswordFormat) {
				ApplicationCore.login (account, password,handler);
				return;
			}

			// Reached only when validation fails; a successful call leaves ValidationUpdated
			// untouched and reports through the handler.
			this.ValidationUpdated.on ();
		}

        public void changeRememberAccountState(AppResultHandler handler)
        {
          
            if (Remember)
            {
                // Needs CurrentUser to be set; with Remember false, an empty string is stored
                // instead.
                ApplicationCore.setRemembeAccount((ApplicationCore.CurrentUser.Account));
            }
            else
            {
                ApplicationCore.setRemembeAccount(string.Empty);
            }
            handler.Success(null);
        }

        public void getAccountfromLocal(AppResultHandler handler)
        {

            // handler.Success sits inside the try, so an exception thrown from it is also routed
            // to Fail; with no Fail set, the exception is dropped.
            try
            {
                string result = ApplicationCore.getRemembeAccount();

              handler.Success(result);
            }
            catch (Exception ex)
            {

                if (handler.Fail != null)
                {
                    handler.Fail(ex);
                }
            }
        }



    }
}
