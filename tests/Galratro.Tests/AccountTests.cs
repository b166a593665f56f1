/*
 * Walks the forgotten-password flow. The reset leaves a temporary password on the server, and
 * logging in with it yields ActivationFail. Empty fields and a wrong old password are refused.
 * Only after a change with matching new entries does login reach NotLoginYet.
 */
using System;
using System.Collections.Generic;
using galratro.application;
using galratro.domain;
using Xunit;

namespace Galratro.Tests
{
    public class AccountTests
    {
        [Fact]
        public void ForgotPasswordGivesADefaultPasswordThatMustBeChanged()
        {
            var core = Run.SignedIn();
            var account = core.CurrentUser.Account;
            Run.Call(h => new ForgetPasswordViewModel(core).forgetPassword(account, h));
            var temporary = TestServer.Store.PasswordOf(account);
            Assert.Equal(LoginState.ActivationFail, loginState(core, account, temporary));

            var change = new MoreFreaturesChangePasswordViewModel(core);
            // Empty new-password fields fail with the ERR_EMPTY_FIELDS text in the app's language.
            // For a wrong old password, any failure is accepted.
            Assert.Equal(core.lang("ERR_EMPTY_FIELDS"), Run.Failure(h => change.changePassword(temporary, "", "", h)).Message);
            Assert.NotNull(Run.Failure(h => change.changePassword("not-the-old-one", "newpass123", "newpass123", h)));
            Run.Call(h => change.changePassword(temporary, "newpass123", "newpass123", h));
            Assert.Equal(LoginState.NotLoginYet, loginState(core, account, "newpass123"));
        }

        /// <summary>
        /// Logs in, casts the result to Login, lets checkstate classify it, and returns the state
        /// that checkstate left on the core.
        /// </summary>
        private static LoginState loginState(AppCore core, string account, string password)
        {
            var login = (Login)Run.Call(h => core.login(account, password, h));
            core.checkstate(login);
            return core.AppLoginState;
        }
    }
}
