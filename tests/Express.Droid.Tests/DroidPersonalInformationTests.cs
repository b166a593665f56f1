/*
 * Edits the personal information of an account seeded with a whole address and checks what reaches
 * the server. A changed first name is saved; a malformed zip code is marked in the form and the
 * stored one stays. Both tests wait until the form shows the seeded value before editing, so the
 * edit lands on the loaded data.
 */
using Express.Droid.CustomControls;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → personal information: a changed name is saved to the server.</summary>
    public class DroidPersonalInformationTests
    {
        /// <summary>Jane's personal information with a whole address.</summary>
        private static DroidTestHost WithAnAddress() => new DroidTestHost(s =>
        {
            var info = Seeds.Account(s).PersonalInformation;
            // A state code and name are seeded here, unlike in the state tests, so save does not
            // wait for a state to be picked.
            info["AddressLine1"] = "1 Main Street"; info["StateCode"] = 36; info["StateName"] = "Oklahoma"; info["PostalCode"] = "73100";
        });

        [Fact]
        public void AChangedFirstNameIsSaved()
        {
            using (var host = WithAnAddress())
            {
                DroidPersonalInformationStateTests.OpenPersonalInformation(host);
                Assert.True(host.App.WaitFor(() => (host.App.Find("firstNameHolder") as FormFieldView)?.EditText.Text == "Jane"), host.App.Show());
                // The text is set directly rather than typed. Pump then lets the app process the
                // change before save is tapped.
                host.App.Find<FormFieldView>("firstNameHolder").EditText.Text = "Janet";
                host.App.Pump();
                host.TapWhenReady("save");

                var info = host.Server.Store.Accounts[Seeds.User].PersonalInformation;
                Assert.True(host.WaitForServer(() => (string)info["FirstName"] == "Janet"), host.App.Show());
            }
        }

        [Fact]
        public void AMalformedZipCodeIsMarkedAndNotSaved()
        {
            using (var host = WithAnAddress())
            {
                DroidPersonalInformationStateTests.OpenPersonalInformation(host);
                Assert.True(host.App.WaitFor(() => (host.App.Find("zipCodeHolder") as FormFieldView)?.EditText.Text == "73100"), host.App.Show());
                // An en dash, not a hyphen, sits between the two parts, so the value does not have
                // the hyphenated five-plus-four form.
                host.App.Find<FormFieldView>("zipCodeHolder").EditText.Text = "73100–1234";
                host.App.Pump();
                host.TapWhenReady("save");

                // The field shows its error background with the refused value still in it.
                Assert.Contains("\"73100–1234\" [backgound_form_field_error]", host.App.Show());
                // This is checked at once, without waiting on the server: the stored code must
                // still be the seeded one.
                Assert.Equal("73100", (string)host.Server.Store.Accounts[Seeds.User].PersonalInformation["PostalCode"]);
            }
        }
    }
}
