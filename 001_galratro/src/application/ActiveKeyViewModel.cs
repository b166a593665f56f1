/*
 * Checks an activation code for emptiness, then passes it, or a resend request, to AppCore, whose
 * result reaches the caller's handler.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;

namespace galratro.application
{
	public class ActiveKeyViewModel:ViewModelBase
	{
		public ActiveKeyViewModel (AppCore core):base(core)
		{
			
		}

		public void verify(string activationCode,AppResultHandler handler)
		{
			// Null or empty codes fail here and never reach AppCore.
			if (string.IsNullOrEmpty (activationCode)) {
				handler.Fail (new Exception (ApplicationCore.lang("ERR_EMPTY_FIELDS")));
				return;
			}

			ApplicationCore.validateAccount (activationCode, handler);
		}

		public void resendActiveKey(AppResultHandler handler)
		{
			ApplicationCore.resendActiveKey (handler);
		}
	}

}
