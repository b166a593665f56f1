/*
 * Fills sign-up's Tell us more form and saves it. On the account set-up screen it then enters a
 * password, a different confirmation and the EULA box. It expects the mismatch message, with no
 * account created on the server.
 */
using Express.Droid.CustomControls;
using Express.Droid.Views;
using Xunit;

namespace Express.Tests
{
    /// <summary>Sign-up's account set-up: a confirmation that differs from the password shows its message.</summary>
    public class DroidSignUpPasswordTests
    {
        [Fact]
        public void AMismatchedConfirmationShowsItsMessage()
        {
            using (var host = new DroidTestHost(Seeds.Lookups))
            {
                DroidSignUpTests.ToTellUsMore(host, "United States");
                // Sets a form field's inner EditText directly, then pumps the UI loop so the
                // change reaches its binding before the next field is filled.
                void Fill(string id, string text) { host.App.Find<FormFieldView>(id).EditText.Text = text; host.App.Pump(); }
                Fill("inputFirstName", "Sam");
                Fill("inputLastName", "Roe");
                Fill("inputEmailAddress", "sam@mail.example");
                Fill("inputEmailAddressConfirm", "sam@mail.example");
                Fill("inputPhoneNumber", "4055550111");
                host.TapWhenReady("bSave");

                Assert.True(host.App.WaitFor(() => host.App.Find("setup_account_password")?.IsShown == true), host.App.Show());
                host.App.Type("setup_account_password", "Secret123!");
                // the password shows as dots until Show is tapped
                Assert.Contains("setup_account_password EditText \"\u2022\u2022\u2022\u2022\u2022\u2022\u2022\u2022\u2022\u2022\"", host.App.Show());
                host.App.Tap("setup_account_show_hide_password");
                Assert.Contains("setup_account_password EditText \"Secret123!\"", host.App.Show());
                ((Android.Widget.EditText)host.App.Find("inputConfirmUsername").FindViewById(host.App.IdOf("et_Input"))).Text = "Secret124!";
                host.App.Check("setup_account_eula");
                host.TapWhenReady("bSave");

                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("setup_account_confirm_password_error TextView \"The passwords do not match\"")), host.App.Show());
                // No account keyed by the entered email may exist, showing the mismatch stopped
                // the save before it reached the server.
                Assert.False(host.Server.Store.Accounts.ContainsKey("sam@mail.example"));
            }
        }
    }
}
