using System.Linq;
using Express.Droid.CustomControls;
using Express.Droid.Views;
using Express.Resources;
using Xunit;

namespace Express.Tests
{
    /// <summary>Sign-up from the sign-in screen: country, "tell us more", account set-up and its EULA link.</summary>
    public class DroidSignUpTests
    {
        /// <summary>From the start through the country to the "tell us more" form.</summary>
        internal static void ToTellUsMore(DroidTestHost host, string country)
        {
            host.WaitForActivity<TourGetStartedView>();
            host.TapWhenReady("btnSignIn");
            host.TapWhenReady("tvSignUp");
            host.TapWhenReady("id_search_country_edit_text");
            host.TapText(country);
            host.TapWhenReady("country_next");
            Assert.True(host.App.WaitFor(() => host.App.Find("inputFirstName")?.IsShown == true), host.App.Show());
        }

        /// <summary>From the start through country and "tell us more" to the account set-up, for sam@mail.example.</summary>
        static void ToAccountSetUp(DroidTestHost host)
        {
            ToTellUsMore(host, "Canada");
            void Fill(string id, string text) => host.App.Type(id, text);
            Fill("inputFirstName", "Sam");
            Fill("inputLastName", "Roe");
            Fill("inputEmailAddress", "sam@mail.example");
            Fill("inputEmailAddressConfirm", "sam@mail.example");
            Fill("inputPhoneNumber", "4055550111");
            host.TapWhenReady("bSave");

            // the set-up page's user name is the e-mail given above (the e-mail field shows it before the page opens)
            Assert.True(host.App.WaitFor(() => (host.App.Find("et_Input") as Android.Widget.EditText)?.Text == "sam@mail.example"), host.App.Show());
        }

        [Fact]
        public void SignUpCreatesTheAccountOnTheServer()
        {
            using (var host = new DroidTestHost(Seeds.Lookups))
            {
                ToAccountSetUp(host);
                host.App.Type("setup_account_password", "Secret123!");
                host.App.Type("inputConfirmUsername", "Secret123!");
                host.App.Check("setup_account_eula");
                host.TapWhenReady("bSave");

                Assert.True(host.WaitForServer(() => host.Server.Store.Accounts.ContainsKey("sam@mail.example"), 15000), host.App.Show());
                var person = host.Server.Store.Accounts["sam@mail.example"].PersonalInformation;
                Assert.Equal("Sam", (string)person["FirstName"]);
                Assert.Equal(70, (int)person["CountryCode"]);
                // signed up from the start (not to apply for a job), the set-up has the profile reload for the new account
                Assert.True(host.WaitForServer(() => host.Server.Store.RequestLog.Any(l => l.StartsWith("GET api/profile/sections") && l.Contains("Auth=yes")), 15000), host.App.Show());
            }
        }

        [Fact]
        public void APasswordLeftEmptyShowsItsError()
        {
            using (var host = new DroidTestHost(Seeds.Lookups))
            {
                ToAccountSetUp(host);
                host.App.Type("setup_account_password", "");
                Assert.DoesNotContain("A password is required", host.App.Show());
                // the password is validated when the next field takes the focus
                host.App.Type("inputConfirmUsername", "Secret123!");
                Assert.Contains("setup_account_password_error TextView \"A password is required", host.App.Show());
            }
        }

        [Fact]
        public void TheEmailAndItsConfirmationShowTheirMistakes()
        {
            using (var host = new DroidTestHost(Seeds.Lookups))
            {
                ToTellUsMore(host, "United States");
                // each field is checked when the next takes the focus
                host.App.Type("inputEmailAddress", "jane@");
                host.App.Type("inputEmailAddressConfirm", "jane@mail.example");
                host.App.Type("inputPhoneNumber", "12345");
                Assert.Contains("- TextView \"Invalid input\"", host.App.Execute("show inputEmailAddress"));
                Assert.Contains("- TextView \"The email addresses do not match\"", host.App.Execute("show inputEmailAddressConfirm"));
            }
        }

        [Fact]
        public void AConfirmationTypedBeforeTheEmailShowsTheMismatch()
        {
            using (var host = new DroidTestHost(Seeds.Lookups))
            {
                ToTellUsMore(host, "United States");
                host.App.Type("inputEmailAddressConfirm", "jane@mail.example");
                host.App.Type("inputPhoneNumber", "12345");
                Assert.Contains("- TextView \"The email addresses do not match\"", host.App.Execute("show inputEmailAddressConfirm"));
            }
        }

        [Fact]
        public void TheEulaLinkOpensTheEula()
        {
            using (var host = new DroidTestHost(Seeds.Lookups))
            {
                ToAccountSetUp(host);
                host.TapWhenReady("setup_account_show_eula");
                BindableWebView web = null;
                Assert.True(host.App.WaitFor(() => (web = host.App.Find<BindableWebView>("eulaWebView"))?.Data != null), host.App.Show());
                Assert.Equal(HtmlResources.Eula, web.Data);
                host.TapWhenReady("eula_agree");
                // the set-up page is back in front, its box ticked by the answer
                Assert.True(host.App.WaitFor(() => (host.App.Find("setup_account_eula") as Android.Widget.CheckBox)?.Checked == true), host.App.Show());
                // its fields take the passwords: with the answer's tick, Create account can run
                Assert.False(host.App.Find("bSave").Enabled, host.App.Show());
                host.App.Type("setup_account_password", "Secret123!");
                host.App.Type("inputConfirmUsername", "Secret123!");
                Assert.True(host.App.Find("bSave").Enabled, host.App.Show());
            }
        }
    }
}
