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
                host.App.Pump();
                System.IO.File.WriteAllText("/tmp/ed_screen3.txt", host.App.Show() + "\n----\n" + host.Errors);

                var tabs = host.App.Find<TabLayout>("tab_bar_tabs");
                Assert.Equal(5, tabs.TabCount);
                Assert.Equal(0, tabs.SelectedTabPosition);
            }
        }
    }
}
