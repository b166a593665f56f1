using Express.Droid.CustomControls;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → personal information: a changed name is saved to the server.</summary>
    public class DroidPersonalInformationTests
    {
        [Fact]
        public void AChangedFirstNameIsSaved()
        {
            using (var host = new DroidTestHost(s =>
            {
                var info = Seeds.Account(s).PersonalInformation;
                info["AddressLine1"] = "1 Main Street"; info["StateCode"] = 36; info["StateName"] = "Oklahoma"; info["PostalCode"] = "73100";
            }))
            {
                DroidPersonalInformationStateTests.OpenPersonalInformation(host);
                Assert.True(host.App.WaitFor(() => (host.App.Find("firstNameHolder") as FormFieldView)?.EditText.Text == "Jane"), host.App.Show());
                host.App.Find<FormFieldView>("firstNameHolder").EditText.Text = "Janet";
                host.App.Pump();
                host.TapWhenReady("save");

                var info = host.Server.Store.Accounts[Seeds.User].PersonalInformation;
                Assert.True(host.App.WaitFor(() => (string)info["FirstName"] == "Janet"), host.App.Show());
            }
        }
    }
}
