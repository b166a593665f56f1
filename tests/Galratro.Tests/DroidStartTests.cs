/*
 * Checks where the app goes at launch: a stranger lands on LoginActivity, and a bad password
 * leaves them there with the core's error dialog. A signed-in member is sent straight to
 * HomeTabActivity after a restart on the same storage, with the user restored from the stored
 * session.
 */
using System;
using System.IO;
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

            var m = Run.Member();
            DroidHost.LogIn(d, m.Account, "wrong-password1");
            Assert.True(d.WaitFor(() => d.Dialog != null && d.Show().Contains("wrong")), d.Show());
            // Fifteen bullets match the 15 characters of wrong-password1, so the field is masked
            // and still holds the password after the failure.
            Assert.Contains("txtPassword EditText \"" + new string('\u2022', 15) + "\"", d.Show());
            Assert.IsType<LoginActivity>(d.Current);
        }

        [Fact]
        public void LoggingInOpensTheHomeTabsAndARestartOpensThemAgainOnTheMembersData()
        {
            var m = Run.Member();
            var storage = Path.Combine(Path.GetTempPath(), "galratro-droid-tests", Guid.NewGuid().ToString("N"));
            // This first app only signs in so that its session is written into the shared storage
            // folder.
            DroidHost.LogInHome(DroidHost.Start(storage), m.Account, "secret123");

            // Starting a second app on the same folder stands for a restart.
            var d = DroidHost.Start(storage);
            Assert.IsType<HomeTabActivity>(d.Current);
            Assert.True(d.WaitFor(() => d.Find("viewpager")?.Visibility == Android.Views.ViewStates.Visible, 20000), d.Show());
            // home restores the member from the stored session
            Assert.True(d.WaitFor(() => ApplicationCore.instance.CurrentUser?.Hid == m.Hid, 20000), d.Show());
        }
    }
}
