/*
 * Starts the app without signing in, skips the tour and checks the tab bar. There must be five
 * tabs with the first one selected. The messages tab must show its own screen, and the profile tab
 * must offer sign-up or sign-in.
 */
using Express.Droid.Views;
using Google.Android.Material.Tabs;
using Xunit;

namespace Express.Tests
{
    /// <summary>The main screen: the tab bar with its five tabs, reached by skipping the tour.</summary>
    public class DroidTabBarTests
    {
        [Fact]
        public void SkippingTheTourOpensTheTabBarWithFiveTabs()
        {
            using (var host = new DroidTestHost(store => { Seeds.Account(store); Seeds.JobsAndOffices(store); }))
            {
                host.WaitForActivity<TourGetStartedView>();
                host.TapWhenReady("tvSkip");
                var tabBar = host.WaitForActivity<TabBarView>();
                // Pumps the UI loop once, so the tab layout is populated before it is read.
                host.App.Pump();

                var tabs = host.App.Find<TabLayout>("tab_bar_tabs");
                Assert.Equal(5, tabs.TabCount);
                Assert.Equal(0, tabs.SelectedTabPosition);
            }
        }

        [Fact]
        public void TheTabsShowTheirScreensAndTheProfileAsksToSignIn()
        {
            using (var host = new DroidTestHost(store => { Seeds.Account(store); Seeds.JobsAndOffices(store); }))
            {
                host.WaitForActivity<TourGetStartedView>();
                host.TapWhenReady("tvSkip");
                host.WaitForActivity<TabBarView>();
                var tabs = host.App.Find<TabLayout>("tab_bar_tabs");

                tabs.GetTabAt(3).Select();
                // Each tab selection is followed by a pump, so the tab's page can attach.
                host.App.Pump();
                Assert.True(host.App.WaitFor(() => host.App.Find("messages_title")?.IsShown == true), host.App.Show());
                // The search tab's keywords field may still exist, but it must not be shown while
                // the messages tab is selected.
                Assert.Null(host.App.Find("search_keywords_edit_text") is Android.Views.View v && v.IsShown ? v : null);

                tabs.GetTabAt(4).Select();
                host.App.Pump();
                Assert.True(host.App.WaitFor(() => host.App.Find("profile_sign_up_login")?.IsShown == true), host.App.Show());
            }
        }
    }
}
