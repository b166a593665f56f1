using Google.Android.Material.Tabs;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → application agreement: the acknowledgements are ticked and saved to the server.</summary>
    public class DroidProfileTests
    {
        [Fact]
        public void TheApplicationAgreementIsAcceptedAndSaved()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("Application agreement");
                Assert.True(host.App.WaitFor(() => host.App.Find("agreement_save")?.IsShown == true), host.App.Show());
                Assert.False(host.App.Find("agreement_save").Enabled);

                host.App.Check("agreement_accept");
                host.App.Check("agreement_age");
                host.App.Check("agreement_eligible");
                host.TapWhenReady("agreement_save");

                var account = host.Server.Store.Accounts[Seeds.User];
                Assert.True(host.App.WaitFor(() => account.Profile.ContainsKey("api/profile/agreements")), host.App.Show());
                Assert.True((bool)account.Profile["api/profile/agreements"]["IsAuthorized"]);
                Assert.True((bool)account.Profile["api/profile/agreements"]["MeetsAgeRequirement"]);
            }
        }
    }
}
