/*
 * Checks the app's start and home screens: a fresh device lands on login, where a wrong password
 * leaves the login screen with a dialog; a second DroidHost.Start on the same storage goes
 * straight to home on the stored session; and home reloads a page swiped back to and takes a
 * slightly moving tap on its floating button.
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
            // DroidHost.Start has already waited past the splash screen, and with no stored
            // session it leads to LoginActivity.
            Assert.IsType<LoginActivity>(d.Current);

            var m = Run.Member();
            DroidHost.LogIn(d, m.Account, "wrong-password1");
            Assert.True(d.WaitFor(() => d.Dialog != null && d.Show().Contains("wrong")), d.Show());
            // The screen dump shows the password as 15 bullets, one per character of
            // "wrong-password1".
            Assert.Contains("txtPassword EditText \"" + new string('\u2022', 15) + "\"", d.Show());
            Assert.IsType<LoginActivity>(d.Current);
        }

        [Fact]
        public void LoggingInOpensTheHomeTabsAndARestartOpensThemAgainOnTheMembersData()
        {
            var m = Run.Member();
            // Both starts share this folder, so the second app finds what the first stored at
            // login.
            var storage = Path.Combine(Path.GetTempPath(), "galratro-droid-tests", Guid.NewGuid().ToString("N"));
            DroidHost.LogInHome(DroidHost.Start(storage), m.Account, "secret123");

            var d = DroidHost.Start(storage);
            // No login on this start: home is opened directly from the stored session.
            Assert.IsType<HomeTabActivity>(d.Current);
            Assert.True(d.WaitFor(() => d.Find("viewpager")?.Visibility == Android.Views.ViewStates.Visible, 20000), d.Show());
            // home restores the member from the stored session
            Assert.True(d.WaitFor(() => ApplicationCore.instance.CurrentUser?.Hid == m.Hid, 20000), d.Show());
        }

        [Fact]
        public void HomeRefreshesThePageSwipedBackToAndTheFloatingButtonTakesATapThatJitters()
        {
            // a member who shows herself and a followed member, with a tip and a floating widget
            var m = Run.Member("2");
            // The member has purpose "2" and follows a purpose "0" member, so home's pager has a
            // second page to swipe to.
            Run.Follow(m.Hid, Run.Member().Hid);
            TestServer.Store.Put("recommendations." + m.Hid, "{ \"id\": \"r1\", \"date_time\": \"2026-12-13T12:00:00Z\", \"title\": \"t\", \"body\": \"old tip\", \"link\": \"\", \"link_type\": \"\" }");
            // The member's org_id selects the widget list stored for that org, which gives home
            // its floating button.
            TestServer.Store.Put("accounts." + m.Account + ".profile.org_id", "\"org-home\"");
            TestServer.Store.Put("widgets.org-home", "[ { \"id\": \"w1\", \"name\": \"Promo\", \"img\": \"AA\", \"url\": \"https://portal.example/promo\" } ]");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            Assert.True(d.WaitFor(() => d.Show().Contains("\"old tip\""), 20000), d.Show());

            // swiped to the followed member and back, the member's own page asks again
            TestServer.Store.Put("recommendations." + m.Hid + ".body", "\"new tip\"");
            var pager = d.Find<CustomViewPager>("viewpager");
            // Page 1 then page 0, with a pause between, so home sees a real move away and back
            // before the new tip is checked.
            pager.CurrentItem = 1;
            d.Wait(500);
            pager.CurrentItem = 0;
            Assert.True(d.WaitFor(() => d.Show().Contains("\"new tip\""), 20000), d.Show());

            // a tap that moves a pixel or two is still a tap
            var fab = d.Find("fab");
            Assert.True(d.WaitFor(() => fab.Visibility == Android.Views.ViewStates.Visible, 20000), d.Show());
            // Down, a move of 2 and 1 pixels, then Up, which still opens the widget's url in
            // WebViewActivity.
            fab.DispatchTouchEvent(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Down, 100, 100));
            fab.DispatchTouchEvent(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Move, 102, 101));
            fab.DispatchTouchEvent(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Up, 102, 101));
            Assert.True(d.WaitFor(() => d.Current is WebViewActivity, 20000), d.Show());
        }
    }
}
