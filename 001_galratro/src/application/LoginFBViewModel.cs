/*
 * Passes loginFB straight to AppCore without checks, and runs local checks on registryFB before
 * AppCore.registryFB is called; every outcome goes to the caller's handler.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;
using galratro.domain;
using System.Collections.Generic;

namespace galratro.application
{
	public class LoginFBViewModel:ViewModelBase
	{
		public string avatar { get; private set; }
		public string nickname { get; private set; }
		public Dictionary<string, object> profile { get; private set; }


		public LoginFBViewModel (AppCore core):base(core)
		{
			
		}

		public void loginFB(string account,string password,AppResultHandler handler)
        {
            ApplicationCore.loginFB(account, password, handler);
        }

        public void registryFB(string account, string password,string nickname, string confirmPassword,object avatar, AppResultHandler handler)
        {
            // A null or empty account, password or nickname fails with ERR_EMPTY_FIELDS.
            // confirmPassword is checked only after these, and avatar is passed on unchanged.
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(nickname))
            {
                handler.Fail(new Exception(ApplicationCore.lang("ERR_EMPTY_FIELDS")));
                return;
            }

            // The comparison is ordinal and case-sensitive: "Abc1234" against "abc1234" fails.
            if (!password.Equals(confirmPassword))
            {
                handler.Fail(new Exception(ApplicationCore.lang("ERR_CONFIRMPASSWORD_INCORRECT")));
                return;
            }
            ApplicationCore.registryFB(account, password, nickname, avatar, handler);

        }
    }
}
