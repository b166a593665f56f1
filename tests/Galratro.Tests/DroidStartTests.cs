using galratro.droid;
using Xunit;

namespace Galratro.Tests
{
    public class DroidStartTests
    {
        [Fact]
        public void SplashSendsAStrangerToLoginWhereAWrongPasswordShowsTheCoresMessage()
        {
            var d = DroidHost.Start();
            Assert.IsType<LoginActivity>(d.Current);

            var core = Run.SignedIn();
            DroidHost.LogIn(d, core.CurrentUser.Account, "wrong-password1");
            Assert.True(d.WaitFor(() => d.Dialog != null));
            Assert.Contains("wrong", d.Show());
            Assert.IsType<LoginActivity>(d.Current);
        }

        [Fact]
        public void LoggingInWithAProfileOpensTheHomeTabs()
        {
            var core = Run.SignedIn();
            var d = DroidHost.Start();
            DroidHost.LogIn(d, core.CurrentUser.Account, "secret123");
            Assert.True(d.WaitFor(() => d.Current is HomeTabActivity, 20000));
            // the home tab's page of the member, once the home model is ready
            Assert.True(d.WaitFor(() => d.Find("viewpager") != null && d.Find("viewpager").Visibility == Android.Views.ViewStates.Visible, 20000), d.Show());
        }
    }
}
