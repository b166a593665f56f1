/*
 * Validates a phone number against a ten-digit pattern starting with 09. When the number passes,
 * it asks AppCore to start the forgotten-password flow; when it fails, the result is
 * PhoneNumberErrorMessage or an error sent through triggerError in the base class.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace galratro.application
{
	public class ForgetPasswordViewModel:ViewModelBase
	{
		public ForgetPasswordViewModel (AppCore core):base(core)
		{
			
		}

		public event EventHandler ValidationUpdated;

		public void verifyPhoneNumber(string phoneNumber)
		{
			checkPhoneNumberFormat (phoneNumber);
			ValidationUpdated.on ();
		}

		public string PhoneNumberErrorMessage { get;private set; }

		bool checkPhoneNumberFormat(string phoneNumber)
		{
			// Example: "0912345678" passes, while "091234567" or "0812345678" fail and set the
			// error message.
			if (string.IsNullOrEmpty (phoneNumber) || !Regex.IsMatch (phoneNumber, "^(09)([0-9]{8})$")) {
				PhoneNumberErrorMessage = ApplicationCore.lang ("ERR_PHONENUMBER_FORMAT");
				return false;
			} else {
				PhoneNumberErrorMessage = string.Empty;
				return true;
			}

		}

		public void forgetPassword(string phoneNumber,AppResultHandler handler)
		{
			if (checkPhoneNumberFormat (phoneNumber)) {
				ApplicationCore.forgetPassword (phoneNumber, handler);
			} else {
				// Invalid input never reaches the handler; the message goes to triggerError
				// instead.
				triggerError(PhoneNumberErrorMessage);


			}
		}
	}
}
