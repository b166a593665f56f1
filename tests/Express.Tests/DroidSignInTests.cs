using Express.Droid.Views;
using Android.Widget;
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
                host.App.Type("et_Password", "wrong-password");
                host.App.Tap("btnSignInSubmit");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("dialog_error_message TextView \"")), host.App.Show());
                var afterError = host.App.Show();
                host.App.Tap("dialog_confirm_btn");
                var afterConfirm = host.App.Show();

                host.App.Type("et_Password", Seeds.Password);
                host.TapWhenReady("btnSignInSubmit");
                host.App.WaitFor(() => host.App.Current is TabBarView, 15000);
                System.IO.File.WriteAllText("/tmp/ed_screen2.txt", afterError + "\n====\n" + afterConfirm + "\n====\n" + host.App.Show() + "\n----\n" + string.Join("\n", host.Server.Store.RequestLog) + "\n----\n" + host.Errors);
                Assert.IsType<TabBarView>(host.App.Current);
            }
        }
    }
}
