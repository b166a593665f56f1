using Express.Droid.CustomControls;
using Google.Android.Material.Tabs;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → personal information of a profile without a state: save waits for a state picked from the list.</summary>
    public class DroidPersonalInformationStateTests
    {
        /// <summary>A profile with an address but no state.</summary>
        static void AddressWithoutState(ExpressServer.ExpressStore s)
        {
            var info = Seeds.Account(s).PersonalInformation;
            info["AddressLine1"] = "1 Main Street"; info["PostalCode"] = "73100";
        }

        /// <summary>Signs in and opens Profile → Personal information.</summary>
        internal static void OpenPersonalInformation(DroidTestHost host)
        {
            host.SignInToTabs();
            host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
            host.TapText("Personal information");
        }

        [Fact]
        public void AStatePickedFromTheListIsSaved()
        {
            using (var host = new DroidTestHost(AddressWithoutState))
            {
                OpenPersonalInformation(host);
                Assert.True(host.App.WaitFor(() => (host.App.Find("firstNameHolder") as FormFieldView)?.EditText.Text == "Jane"), host.App.Show());
                Assert.False(host.App.Find("save").Enabled);

                host.TapWhenReady("stateListHolder");
                host.TapText("Oklahoma");
                host.TapWhenReady("save");

                var info = host.Server.Store.Accounts[Seeds.User].PersonalInformation;
                Assert.True(host.WaitForServer(() => (int?)info["StateCode"] == 36), host.App.Show());
            }
        }

        [Fact]
        public void AStateLeftUnpickedMarksItsLabel()
        {
            using (var host = new DroidTestHost(AddressWithoutState))
            {
                OpenPersonalInformation(host);
                host.TapWhenReady("stateListHolder");
                host.TapText("Done");
                Assert.Contains("stateLabel TextView \"State\" color #333333", host.App.Execute("show stateLabel"));

                // the picker is validated when the next field takes the focus: its label turns red
                Assert.True(host.App.WaitFor(() => host.App.Dialog == null), host.App.Show());
                host.App.Type("zipCodeHolder", "73100");
                Assert.Contains("stateLabel TextView \"State\" color #dc143c", host.App.Execute("show stateLabel"));
            }
        }
    }
}
