using System.Linq;
using System.Threading.Tasks;
using Express.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xunit;

namespace Express.Tests
{
    public class SignInTests
    {
        private static async Task<SignInAndUpViewModel> OpenSignIn(ExpressTestHost host)
        {
            _ = host.Resolve<IMvxNavigationService>().Navigate<SignInAndUpViewModel, bool>();
            return await host.WaitFor<SignInAndUpViewModel>();
        }

        [Fact]
        public async Task SignInWithTheRightPasswordKeepsTheServersTokens()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s)))
            {
                var signIn = await OpenSignIn(host);
                signIn.Username = Seeds.User;
                signIn.Password = Seeds.Password;

                await ((IMvxAsyncCommand)signIn.SignInCommand).ExecuteAsync();

                Assert.Contains(host.SecureStore.Values, v => host.Store.Tokens.ContainsKey(v.Value));
                Assert.Contains(host.SecureStore.Values, v => host.Store.RefreshTokens.ContainsKey(v.Value));
                Assert.Empty(host.Hud.Errors);
                await host.WaitFor<ConfirmationViewModel>();
            }
        }

        [Fact]
        public async Task AWrongPasswordGivesTheSignInErrorAndNoToken()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s)))
            {
                var signIn = await OpenSignIn(host);
                signIn.Username = Seeds.User;
                signIn.Password = "wrong";

                await ((IMvxAsyncCommand)signIn.SignInCommand).ExecuteAsync();

                var error = Assert.Single(host.Hud.Errors);
                Assert.Equal("Unable to sign in", error.Title);
                Assert.Empty(host.Store.Tokens);
                Assert.DoesNotContain(host.Presenter.History, v => v is ConfirmationViewModel);
            }
        }

        [Fact]
        public async Task SignInStaysDisabledWhileAFieldIsEmpty()
        {
            using (var host = new ExpressTestHost(s => Seeds.Account(s)))
            {
                var signIn = await OpenSignIn(host);
                signIn.Username = Seeds.User;

                Assert.False(signIn.SignInEnabled);
                signIn.Password = Seeds.Password;
                Assert.True(signIn.SignInEnabled);
            }
        }
    }
}
