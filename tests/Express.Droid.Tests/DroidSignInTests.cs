using System.Linq;
using Express.Droid.Views;
using Xunit;

namespace Express.Tests
{
    /// <summary>Sign-in through the bound sign-in screen.</summary>
    public class DroidSignInTests
    {
        [Fact]
        public void WrongPasswordShowsTheErrorAndTheRightOneSignsIn()
        {
            using (var host = new DroidTestHost(store => Seeds.Account(store)))
            {
                host.WaitForActivity<TourGetStartedView>();
                host.App.Tap("btnSignIn");
                host.App.WaitFor(() => host.App.Find("et_Username") != null);

                host.App.Type("et_Username", Seeds.User);
                // sign-in stays disabled while a field is empty
                Assert.False(host.App.Find("btnSignInSubmit").Enabled);
                host.App.Type("et_Password", "wrong-password");
                host.App.Tap("btnSignInSubmit");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("dialog_error_message TextView \"")), host.App.Show());
                host.App.Tap("dialog_confirm_btn");
                // the failed sign-in ends once its dialog is closed; until then the command takes no new tap
                var signIn = ((Express.ViewModels.SignInAndUpViewModel)((AndroidX.Fragment.App.FragmentActivity)host.App.Current).SupportFragmentManager.Fragments.OfType<SignInAndUpView>().Single().DataContext).SignInCommand;
                Assert.True(host.App.WaitFor(() => signIn.CanExecute(null)));

                host.App.Type("et_Password", Seeds.Password);
                host.TapWhenReady("btnSignInSubmit");

                // signed in, the tour goes on as after "Get started"
                Assert.True(host.App.WaitFor(() => host.App.Find("tourViewPager") != null, 15000), host.App.Show());
                Assert.Contains(host.Server.Store.Tokens.Values, user => user == Seeds.User);
            }
        }
    }
}
