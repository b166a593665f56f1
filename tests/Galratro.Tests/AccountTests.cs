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
        public void SplashOnAFreshDeviceAsksForLoginAndAfterSignInFindsTheSession()
        {
            var fresh = new SplashViewModel(TestAppCore.Create());
            Assert.Equal(LoginState.NotLoginYet, splash(fresh));

            var core = Run.SignedIn();
            Run.Call(h => core.login(core.CurrentUser.Account, "secret123", h));
            var restarted = new SplashViewModel(TestAppCore.Create(core.Folder));
            Assert.Equal(LoginState.LoginSuccessful, splash(restarted));
        }

        private static LoginState splash(SplashViewModel model)
        {
            var checkedState = new System.Threading.ManualResetEventSlim();
            model.LoginChecked += (s, e) => checkedState.Set();
            model.init();
            Assert.True(checkedState.Wait(TimeSpan.FromSeconds(20)));
            return model.AppLoginState;
        }

        [Fact]
        public void RegisterActivateLoginAndLogout()
        {
            var account = Run.NewAccount();
            var core = TestAppCore.Create();
            Run.Call(h => new RegistryViewModel(core).registry(account, "secret123", "secret123", "Amy", null, h));
            Assert.Equal(LoginState.ActivationFail, loginState(core, account, "secret123"));

            Run.Call(h => new ActiveKeyViewModel(core).verify(TestServer.Store.ActiveKeyOf(account), h));
            var login = new LoginViewModel(core) { Remember = true };
            Run.Call(h => login.login(account, "secret123", h));
            Assert.Equal(account, core.CurrentUser.Account);
            core.setRemembeAccount(core.CurrentUser.Account);
            Assert.Equal(account, core.getRemembeAccount());

            Run.Call(h => core.logout(h));
            Assert.Null(core.CurrentUser);
        }

        [Fact]
        public void WrongPasswordOrEmptyFieldGivesTheErrorState()
        {
            var core = Run.SignedIn();
            var account = core.CurrentUser.Account;
            Assert.NotNull(Run.Failure(h => core.login(account, "wrong-password", h)));
            Assert.Null(core.CurrentUser);

            var model = new LoginViewModel(core);
            model.login("", "", new AppResultHandler());
            Assert.Equal(core.lang("ERR_ACCOUNT_IS_REQUIRED"), model.AccountErrorMessage);
            Assert.Equal(core.lang("ERR_PASSWORD_IS_REQUIRED"), model.PasswordErrorMessage);
        }

        [Fact]
        public void ForgotPasswordGivesADefaultPasswordThatMustBeChanged()
        {
            var core = Run.SignedIn();
            var account = core.CurrentUser.Account;
            Run.Call(h => new ForgetPasswordViewModel(core).forgetPassword(account, h));
            var temporary = TestServer.Store.PasswordOf(account);
            Assert.Equal(LoginState.ActivationFail, loginState(core, account, temporary));

            var change = new MoreFreaturesChangePasswordViewModel(core);
            Assert.Equal(core.lang("ERR_EMPTY_FIELDS"), Run.Failure(h => change.changePassword(temporary, "", "", h)).Message);
            Assert.NotNull(Run.Failure(h => change.changePassword("not-the-old-one", "newpass123", "newpass123", h)));
            Run.Call(h => change.changePassword(temporary, "newpass123", "newpass123", h));
            Assert.Equal(LoginState.NotLoginYet, loginState(core, account, "newpass123"));
        }

        [Fact]
        public void ProfileAndTargetDiseaseReachTheServerAndTheUser()
        {
            var core = Run.SignedIn();
            Assert.Equal(UserTargetdisease.BloodPressure, core.CurrentUser.targetdisease);
            Run.Call(h => core.setProfile(new Dictionary<string, object> { { "targetdisease", "2" }, { "nickname", "Ann" } }, h));
            Assert.Equal(UserTargetdisease.BloodSugar, core.CurrentUser.targetdisease);
            Assert.Equal("Ann", (string)TestServer.Store.Get("accounts['" + core.CurrentUser.Account + "'].profile.nickname"));
            core.CheckCurrentUserState();
        }

        private static LoginState loginState(TestAppCore core, string account, string password)
        {
            var login = (Login)Run.Call(h => core.login(account, password, h));
            core.checkstate(login);
            return core.AppLoginState;
        }
    }
}
