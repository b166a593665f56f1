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
            DroidHost.LogInHome(d, core.CurrentUser.Account, "secret123");
            Assert.IsType<HomeTabActivity>(d.Current);
            Assert.Equal(Android.Views.ViewStates.Visible, d.Find("viewpager").Visibility);
        }
    }
}
