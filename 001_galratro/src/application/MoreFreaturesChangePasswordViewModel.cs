/*
 * Checks a password-change form before passing it to the core. All three fields must be filled and
 * the new password must equal its confirmation; otherwise the handler gets a Fail with a localized
 * message.
 */
using System;

namespace galratro.application
{
	public class MoreFreaturesChangePasswordViewModel : ViewModelBase
	{
		public MoreFreaturesChangePasswordViewModel (AppCore core) : base (core)
		{
		}

		public void changePassword(string oldPassword,string newPassword,string confirmPassword,AppResultHandler handler)
		{
			if (string.IsNullOrEmpty (oldPassword) || string.IsNullOrEmpty (newPassword) || string.IsNullOrEmpty (confirmPassword)) {

				handler.Fail (new Exception (ApplicationCore.lang ("ERR_EMPTY_FIELDS")));

				return;
			}
			if (!newPassword.Equals (confirmPassword)) {
				
				handler.Fail (new Exception (ApplicationCore.lang ("ERR_CONFIRMPASSWORD_INCORRECT")));

				return;
			}

			ApplicationCore.changePassword (oldPassword, newPassword, handler);
		}
	}
}
