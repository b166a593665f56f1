using System.Linq;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.ViewModels;
using Express.ViewModels.Profile;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xunit;

namespace Express.Tests
{
    public class AccountTests
    {
        private static async Task<SetupAccountViewModel> OpenSetupAccount(ExpressTestHost host, string email)
        {
            var parameters = new SetupAccountParameters(SetupAccountCode.Create,
                new PersonalInformationParams { FirstName = "Sam", LastName = "Lee", Email = email, CellPhone = "405-555-0123" },
                new Country { Id = 1, Name = "United States" });
            _ = host.Resolve<IMvxNavigationService>().Navigate<SetupAccountViewModel, object>(parameters);
            var setup = await host.WaitFor<SetupAccountViewModel>();
            setup.Password = "NewSecret123!";
            setup.ConfirmPassword = "NewSecret123!";
            setup.AgreeToEula = true;
            return setup;
        }

        [Fact]
        public async Task SignUpCreatesTheAccountAndSignsIn()
        {
            using (var host = new ExpressTestHost(Seeds.Lookups))
            {
                var setup = await OpenSetupAccount(host, "sam@mail.example");

                await ((IMvxAsyncCommand)setup.OkCommand).ExecuteAsync();

                var account = host.Store.Accounts["sam@mail.example"];
                Assert.Equal("NewSecret123!", account.Password);
                Assert.Equal("Sam", (string)account.PersonalInformation["FirstName"]);
                Assert.Contains(host.SecureStore.Values, v => host.Store.Tokens.ContainsKey(v.Value));
            }
        }

        [Fact]
        public async Task SignUpWithATakenUsernameSaysSo()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s).Username = "jane@mail.example"))
            {
                host.Store.Accounts["jane@mail.example"] = host.Store.Accounts[Seeds.User];
                var setup = await OpenSetupAccount(host, "jane@mail.example");

                await ((IMvxAsyncCommand)setup.OkCommand).ExecuteAsync();

                Assert.Contains(host.Hud.Shown, d => d.Title == "Given username is already taken");
                Assert.Empty(host.Store.Tokens);
            }
        }

        [Fact]
        public async Task ChangePasswordNeedsTheCurrentPassword()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s)))
            {
                await host.SignInAsync();
                _ = host.Resolve<IMvxNavigationService>().Navigate<ChangePasswordViewModel>();
                var change = await host.WaitFor<ChangePasswordViewModel>();

                change.CurrentPasswordValue = "not-it";
                change.NewPasswordValue = "Better456!";
                change.ConfirmPasswordValue = "Better456!";
                await change.DoChangePassword();
                Assert.Contains(host.Hud.Errors, d => d.Title == "Unable to change password");
                Assert.Equal(Seeds.Password, host.Store.Accounts[Seeds.User].Password);
                Assert.Null(change.CurrentPasswordValue);

                change.CurrentPasswordValue = Seeds.Password;
                change.NewPasswordValue = "Better456!";
                change.ConfirmPasswordValue = "Better456!";
                await change.DoChangePassword();
                Assert.Equal("Better456!", host.Store.Accounts[Seeds.User].Password);
            }
        }

        [Fact]
        public async Task WithoutFingerprintReAuthenticationAsksForThePassword()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s)))
            {
                await host.SignInAsync();
                _ = host.Resolve<IMvxNavigationService>().Navigate<DeviceAuthViewModel>();
                var deviceAuth = await host.WaitFor<DeviceAuthViewModel>();
                await ExpressTestHost.WaitUntil(() => deviceAuth.PasswordAuthEnabled);

                Assert.False(deviceAuth.FingerprintAvailable);
                deviceAuth.Password = "wrong";
                await ((IMvxAsyncCommand)deviceAuth.DeviceAuthCommand).ExecuteAsync();
                Assert.Contains(host.Hud.Errors, d => d.Title == "Unable to sign in");
                Assert.False(deviceAuth.IsAuthenticationSuccessfulTask.IsCompleted);

                deviceAuth.Password = Seeds.Password;
                await ((IMvxAsyncCommand)deviceAuth.DeviceAuthCommand).ExecuteAsync();
                Assert.True(await deviceAuth.IsAuthenticationSuccessfulTask);
            }
        }
    }
}
