/*
 * Validates the phone, new-password and confirmation fields one field at a time. Each public
 * verify call runs a private check that sets or clears that field's error message, then raises
 * ValidationUpdated so the view can read the three messages again. The password change itself goes
 * straight to the core without these checks.
 */
using System;
using System.Text.RegularExpressions;

namespace galratro.application
{
	public class ChangeDefaultPasswordViewModel : ViewModelBase
	{
		public event EventHandler ValidationUpdated;

		public string PhoneErrorMessage { get; private set; }
		public string PasswordErrorMessage { get; private set; }
		public string ConfirmPasswordErrorMessage { get; private set; }

		public string PrivacyPolicyURL 	{
			get{ return ApplicationCore.PrivacyPolicyURL; }
		}

		public string TermsOfServiceURL {
			get{ return ApplicationCore.TermsOfServiceURL; }
		}

		public ChangeDefaultPasswordViewModel(AppCore core) : base(core)
		{
			PhoneErrorMessage = string.Empty;
			PasswordErrorMessage = string.Empty;
			ConfirmPasswordErrorMessage = string.Empty;
		}

		public void verifyPhone(string account)
		{
			checkPhoneFormat(account);

			on (ValidationUpdated);
		}
		public void verifyPassword(string password)
		{
			checkPasswordFormat(password);

			on (ValidationUpdated);
		}
		public void verifyConfirmPassword(string newPassword, string confirmPassword)
		{
			checkConfirmPassword (newPassword, confirmPassword);

			on (ValidationUpdated);
		}

		private bool checkPasswordFormat (string password)
		{
			if (string.IsNullOrEmpty(password)) {
				PasswordErrorMessage = ApplicationCore.lang("ERR_PASSWORD_IS_REQUIRED");
				return false;
			}
			else if (!Regex.IsMatch (password, @"[a-zA-Z0-9]{7,}")) {
				PasswordErrorMessage = ApplicationCore.lang ("ERR_PASSWORD_FORMAT");
				return false;
			}
			PasswordErrorMessage = string.Empty;
			return true;
		}
		private bool checkPhoneFormat (string account)
		{
			// An empty account is accepted and clears the error.
			if (string.IsNullOrEmpty (account)) {
				PhoneErrorMessage = string.Empty;
				return true;
			}
			// Accepts 09 followed by eight digits, as in 0912345678, or exactly six letters or
			// digits, as in abc123.
			if (!Regex.IsMatch (account, @"^(09)([0-9]{8})$")&&!Regex.IsMatch (account, @"^[0-9a-zA-Z]{6}$")) {
				PhoneErrorMessage = ApplicationCore.lang ("ERR_PHONENUMBER_FORMAT");
				return false;
			}
			
			PhoneErrorMessage = string.Empty;
			return true;
		}
		private bool checkConfirmPassword (string newPassword, string confirmPassword)
		{
			// The message is cleared only when both strings are equal.
			if (!confirmPassword.Equals (newPassword)) {
				ConfirmPasswordErrorMessage = ApplicationCore.lang ("ERR_CONFIRMPASSWORD_INCORRECT");
				return false;
			}
			ConfirmPasswordErrorMessage = string.Empty;
			return true;
		}

		public void changePassword(string oldPassword,string newPassword,AppResultHandler handler)
		{
			ApplicationCore.changePassword (oldPassword,newPassword,handler);
		}
	}
}
