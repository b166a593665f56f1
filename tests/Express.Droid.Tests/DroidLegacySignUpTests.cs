/*
 * Walks the sign-up path with the banner verification feature set off in the seeded settings, from
 * the tour through the country choice, the personal details and the legacy account set-up. It then
 * checks the account created on the server. Two local helpers write field texts directly and pump
 * the app after each write. The account is looked up in the store by the user name typed on the
 * set-up screen.
 */
using Express.Droid.CustomControls;
using Express.Droid.Views;
using Express.MobileApi.Dto.Parameters.Settings;
using Xunit;

namespace Express.Tests
{
    /// <summary>Sign-up with the banner verification feature off: the legacy "tell us more" and account set-up screens.</summary>
    public class DroidLegacySignUpTests
    {
        [Fact]
        public void LegacySignUpCreatesTheAccountOnTheServer()
        {
            using (var host = new DroidTestHost(s => { Seeds.Lookups(s); s.FeatureSettings[(int)FeatureSettingType.BannerVerification] = false; }))
            {
                host.WaitForActivity<TourGetStartedView>();
                host.TapWhenReady("btnSignIn");
                host.TapWhenReady("tvSignUp");
                host.TapWhenReady("id_search_country_edit_text");
                host.TapText("Canada");
                host.TapWhenReady("country_next");

                Assert.True(host.App.WaitFor(() => host.App.Find("inputFirstName")?.IsShown == true), host.App.Show());
                // writes the text through the form field's EditText and pumps after each field.
                void Fill(string id, string text) { host.App.Find<FormFieldView>(id).EditText.Text = text; host.App.Pump(); }
                Fill("inputFirstName", "Sam");
                Fill("inputLastName", "Roe");
                Fill("inputEmailAddress", "sam@mail.example");
                Fill("inputEmailAddressConfirm", "sam@mail.example");
                Fill("inputPhoneNumber", "4055550111");
                host.TapWhenReady("bSave");

                // the legacy screen asks for a user name of its own
                Assert.True(host.App.WaitFor(() => host.App.Find("syncIdHolder")?.IsShown == true), host.App.Show());
                // each holder wraps an EditText with the id editText, found inside the holder
                // through IdOf; as the ids stand, syncIdHolder takes the user name, and the other
                // two take the same password twice.
                void Type(string holder, string text) { ((Android.Widget.EditText)host.App.Find(holder).FindViewById(host.App.IdOf("editText"))).Text = text; host.App.Pump(); }
                Type("syncIdHolder", "sam.roe");
                Type("applicantIdHolder", "Secret123!");
                Type("recruiterIdHolder", "Secret123!");
                // the EULA link's "I agree" ticks the box
                host.TapWhenReady("setup_account_show_eula");
                host.TapWhenReady("eula_agree");
                Assert.True(host.App.WaitFor(() => (host.App.Find("setup_account_eula") as Android.Widget.CheckBox)?.Checked == true), host.App.Show());
                host.TapWhenReady("btnOk");

                // the store keys accounts by user name, so the typed sam.roe is the key.
                Assert.True(host.WaitForServer(() => host.Server.Store.Accounts.ContainsKey("sam.roe"), 15000), host.App.Show());
                var person = host.Server.Store.Accounts["sam.roe"].PersonalInformation;
                Assert.Equal("Sam", (string)person["FirstName"]);
                // the country picked on the first screen, Canada, must reach the stored personal
                // information as the code the test expects.
                Assert.Equal(70, (int)person["CountryCode"]);
            }
        }
    }
}
