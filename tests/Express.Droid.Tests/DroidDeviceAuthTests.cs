using Google.Android.Material.Tabs;
using Xunit;

namespace Express.Tests
{
    /// <summary>The app lock: a signed-in user idle for the server's minimal idle time (1 minute) on a secured tab signs in again with the password.</summary>
    public class DroidDeviceAuthTests
    {
        [Fact]
        public void AfterBeingIdleTheLockAsksForThePasswordThenTheScreenGoesOn()
        {
            using (var host = new DroidTestHost(s => { Seeds.Account(s); s.FeatureSettings[17] = true; s.Settings[14] = "1"; }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                Assert.True(host.App.WaitFor(() => host.App.Find("deviceAuthPassword")?.IsShown == true, 90000), host.App.Show());
                host.App.Type("deviceAuthPassword", Seeds.Password);
                host.TapWhenReady("deviceAuthButton");
                Assert.True(host.App.WaitFor(() => host.App.Find("deviceAuthPassword") == null, 15000), host.App.Show());
                host.TapText("Employment history");
            }
        }
    }
}
