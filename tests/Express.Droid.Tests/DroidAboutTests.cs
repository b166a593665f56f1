/*
 * Signs in through a test host seeded with an account, opens the EULA from the fifth tab, and
 * checks that the web view's data equals the EULA HTML resource.
 */
using Express.Droid.Views;
using Express.Resources;
using Google.Android.Material.Tabs;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → about → EULA: the web view holds the licence agreement's HTML.</summary>
    public class DroidAboutTests
    {
        [Fact]
        public void TheEulaShowsItsText()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("EULA");
                BindableWebView web = null;
                // The wait assigns web while it polls, so the next assertion reads the same view
                // that passed the wait.
                Assert.True(host.App.WaitFor(() => (web = host.App.Find<BindableWebView>("eulaWebView"))?.Data != null), host.App.Show());
                Assert.Equal(HtmlResources.Eula, web.Data);
            }
        }
    }
}
