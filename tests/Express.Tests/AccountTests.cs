/*
 * Drives account view models directly: sign-up with a taken username, a password change with a
 * wrong current password, and a failed sign-in followed by unlocking. Each test starts an async
 * command and waits for the error on screen. It dismisses the error before running the task to its
 * end, then checks that the server store is unchanged.
 */
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.ViewModels;
using Express.ViewModels.Profile;
using MvvmCross.Commands;
using Xunit;

namespace Express.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SignUpWithATakenUsernameSaysSo()
        {
            // The seeded account is re-keyed under the username the sign-up will use, so the
            // server finds that username taken.
            using (var host = new DroidTestHost(s => { var jane = Seeds.Account(s); jane.Username = "jane@mail.example"; s.Accounts[jane.Username] = jane; }))
            {
                host.WaitForActivity<Express.Droid.Views.TourGetStartedView>();
                var setup = host.Load<SetupAccountViewModel>(new SetupAccountParameters(SetupAccountCode.Create,
                    new PersonalInformationParams { FirstName = "Sam", LastName = "Lee", Email = "jane@mail.example", CellPhone = "405-555-0123" },
                    new Country { Id = 1, Name = "United States" }));
                setup.Password = setup.ConfirmPassword = "NewSecret123!";
                setup.AgreeToEula = true;

                // Started but not awaited here. The error dialog must be dismissed before the task
                // is run to its end.
                var ok = ((IMvxAsyncCommand)setup.OkCommand).ExecuteAsync();

                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Given username is already taken")), host.App.Show());
                host.App.Tap("dialog_confirm_btn");
                host.Run(ok);
                // No token may have been issued for the failed sign-up.
                Assert.Empty(host.Server.Store.Tokens);
            }
        }

        [Fact]
        public void ChangePasswordNeedsTheCurrentPassword()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                host.SignIn();
                var change = host.Load<ChangePasswordViewModel>();
                change.CurrentPasswordValue = "not-it";
                change.NewPasswordValue = change.ConfirmPasswordValue = "Better456!";

                var changing = change.DoChangePassword();

                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Unable to change password")), host.App.Show());
                host.App.Tap("dialog_confirm_btn");
                host.Run(changing);
                // The stored password must still be the seed's, and the view model must have
                // cleared the current-password field after the failure.
                Assert.Equal(Seeds.Password, host.Server.Store.Accounts[Seeds.User].Password);
                Assert.Null(change.CurrentPasswordValue);
            }
        }

        [Fact]
        public void AMistypedSignInLeavesTheAppLockPasswordAsItWas()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                var facade = host.Resolve<Express.Services.Facade.IAuthenticationFacade>();
                // The facade works on the signed-in data context. The second sign-in, with a wrong
                // password, must fail.
                facade.DataContext = host.SignIn();
                Assert.False(host.Run(facade.SignIn(Seeds.User, "Secret123?")).Succeed);

                // the lock screen (no fingerprint on the device) takes the password of the last good sign-in
                var lockScreen = host.Load<DeviceAuthViewModel>();
                lockScreen.Password = Seeds.Password;
                var unlocking = ((IMvxAsyncCommand)lockScreen.DeviceAuthCommand).ExecuteAsync();

                // Waits for either the unlock to finish or an error to appear, so a failure shows
                // as a message rather than a timeout. The next assertion then requires that no
                // error was shown.
                Assert.True(host.App.WaitFor(() => unlocking.IsCompleted || host.App.Show().Contains("Unable to sign in")), host.App.Show());
                Assert.DoesNotContain("Unable to sign in", host.App.Show());
                host.Run(unlocking);
            }
        }
    }
}
