/*
 * Exercises the rows of the profile tab: the resource pages, the settings that change state
 * (password, distance unit, contact method) and the feedback form behind a first-day message.
 * SignedInOnProfile seeds a plain account, signs in and selects the profile tab. Open taps a row,
 * waits for a given view to show and returns its text. Tests chain several Open calls, closing
 * each page before the next, so every page must lead back to the profile list. Settings are read
 * through the app's MvvmCross container, and server effects are read from the host's store.
 */
using System;
using Android.Widget;
using Express.Droid.CustomControls;
using Express.Droid.Views;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → resources (instructions, attire, FAQs, contact, privacy, version) the settings that act (password, distance unit, contact method) and first-day feedback.</summary>
    public class DroidProfileResourcesTests
    {
        /// <summary>
        /// The host is returned undisposed; callers wrap it in using.
        /// </summary>
        static DroidTestHost SignedInOnProfile()
        {
            var host = new DroidTestHost(s => Seeds.Account(s));
            host.SignInToTabs();
            host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
            return host;
        }

        static string Open(DroidTestHost host, string row, string id)
        {
            host.TapText(row);
            Assert.True(host.App.WaitFor(() => host.App.Find(id)?.IsShown == true), host.App.Show());
            // The result is null when the view is not a TextView. Callers that only need the page
            // open ignore it.
            return (host.App.Find(id) as TextView)?.Text;
        }

        [Fact]
        public void TheResourcePagesShowTheirContent()
        {
            using (var host = SignedInOnProfile())
            {
                Assert.Equal("Instructions PDF", Open(host, "Time entry instructions", "instruction_title"));
                host.App.Tap("instructions_back");
                Open(host, "Work attire", "attire_back");
                Assert.Contains("\"Professional\"", host.App.Show());
                host.App.Tap("attire_back");
                Open(host, "FAQs", "faq_question");
                host.TapText("How do I apply for a job?");
                Assert.True(host.App.WaitFor(() => host.App.Find("faq_answer")?.IsShown == true), host.App.Show());
                host.App.Tap("faqs_back");
                // The address spans two lines joined with the platform newline, so
                // Environment.NewLine is used rather than a literal.
                Assert.Equal("100 Main Street" + Environment.NewLine + "Springfield, OK 73100", Open(host, "Contact us", "contact_hq_address"));
                host.App.Tap("contact_back");
                Open(host, "Privacy policy", "eulaWebView");
                // The web view shows before its content is bound, so the wait is on Data being
                // set.
                Assert.True(host.App.WaitFor(() => host.App.Find<BindableWebView>("eulaWebView").Data != null), host.App.Show());
                host.App.Back();
                Assert.StartsWith("Version: ", Open(host, "Version information", "version_text"));
                host.App.Tap("version_back");
                // The licence title is itself a tappable row. Tapping it opens a web view whose
                // Url must start with http.
                host.TapText(Open(host, "Open source software licences", "licence_title"));
                Assert.True(host.App.WaitFor(() => host.App.Find<BindableWebView>("webView")?.Url?.StartsWith("http") == true), host.App.Show());
            }
        }

        [Fact]
        public void AnAttireGuideWithNoAddressShowsAnErrorAndTheAppGoesOn()
        {
            using (var host = SignedInOnProfile())
            {
                Open(host, "Work attire", "attire_back");
                // The seeded attire guide has no address, so tapping it raises an error dialog
                // instead of opening anything.
                host.TapText("Professional");
                Assert.True(host.App.WaitFor(() => host.App.Find("dialog_confirm_btn")?.IsShown == true), host.App.Show());
                host.App.Tap("dialog_confirm_btn");
                Assert.True(host.App.WaitFor(() => host.App.Find("dialog_confirm_btn") == null), host.App.Show());
                // After the dialog is dismissed, the attire page is still up: the error does not
                // take the app off the page.
                Assert.Contains("\"Professional\"", host.App.Show());
            }
        }

        [Fact]
        public void AChangedPasswordIsStoredOnTheServer()
        {
            using (var host = SignedInOnProfile())
            {
                host.TapText("Settings");
                Open(host, "Change password", "field_current_password");
                // The fields are filled directly. Seeds.Password is the password the server holds
                // for the seeded user.
                host.App.Find<FormFieldView>("field_current_password").EditText.Text = Seeds.Password;
                host.App.Find<FormFieldView>("field_new_password").EditText.Text = "Newer456!";
                host.App.Find<FormFieldView>("field_password_confirm").EditText.Text = "Newer456!";
                host.TapWhenReady("change_password_button");
                // The server-side password must change before the confirmation is looked for.
                Assert.True(host.WaitForServer(() => host.Server.Store.Accounts[Seeds.User].Password == "Newer456!"), host.App.Show());
                // the confirmation shows over the form until it closes itself (after 3 s)
                Assert.True(host.App.WaitFor(() => host.App.Find("confirmation_label")?.IsShown == true), host.App.Show());
            }
        }

        [Fact]
        public void AShortOrMismatchedNewPasswordShowsItsMessages()
        {
            using (var host = SignedInOnProfile())
            {
                host.TapText("Settings");
                Open(host, "Change password", "field_current_password");
                host.App.Type("field_current_password", Seeds.Password);
                host.App.Type("field_new_password", "New45");
                host.App.Type("field_password_confirm", "New46");
                Assert.Contains("form_edit_field_edit_text EditText \"" + new string('\u2022', 5) + "\"", host.App.Show());
                host.TapWhenReady("change_password_button");
                var footer = host.App.Find<FormFieldView>("field_password_confirm").ErrorFooterField;
                // The mismatch error sits on the confirm field's footer and the length error on
                // the new field's footer; both show after one tap.
                Assert.True(host.App.WaitFor(() => footer.IsShown && footer.Text == "The new passwords do not match"), host.App.Show());
                var newFooter = host.App.Find<FormFieldView>("field_new_password").ErrorFooterField;
                Assert.True(newFooter.IsShown && newFooter.Text == "The new password must be at least 6 characters long.", host.App.Show());
                // Neither error lets the request through, so the server keeps the seeded password.
                Assert.Equal(Seeds.Password, host.Server.Store.Accounts[Seeds.User].Password);
            }
        }

        [Fact]
        public void AUnitedStatesUserMeasuresInMilesByDefault()
        {
            using (var host = SignedInOnProfile())
            {
                // The seeded user has never picked a unit, so this reads the default the app
                // derives for them.
                Assert.Equal(DistanceUnit.Miles, Mvx.IoCProvider.Resolve<ISettingsService>().GetDistanceUnitForUser());
            }
        }

        [Fact]
        public void AChosenDistanceUnitIsApplied()
        {
            using (var host = SignedInOnProfile())
            {
                host.TapText("Settings");
                Open(host, "Distance units", "distance_apply");
                var settings = Mvx.IoCProvider.Resolve<ISettingsService>();
                // The test picks whichever unit is not current, so it holds whatever the default
                // is. The enum's ToString is the row label tapped.
                var other = settings.GetDistanceUnitForUser() == DistanceUnit.Miles ? DistanceUnit.Kilometers : DistanceUnit.Miles;
                host.TapText(other.ToString());
                host.App.Tap("distance_apply");
                // This is read right after the tap, with no wait, so applying must store the unit
                // by then.
                Assert.Equal(other, settings.GetDistanceUnitForUser());
            }
        }

        [Fact]
        public void AChosenContactMethodIsSavedOnTheServer()
        {
            using (var host = SignedInOnProfile())
            {
                host.TapText("Settings");
                Open(host, "Contact preferences", "contact_method_email");
                host.TapWhenReady("contact_method_email");
                host.TapWhenReady("contact_method_done");
                var profile = host.Server.Store.Accounts[Seeds.User].Profile;
                // The store keys profile writes by API path. The wait ends once the preferences
                // entry exists with the value the test expects after the email option.
                Assert.True(host.WaitForServer(() => profile.TryGetValue("api/profile/preferredcommunicationchannel", out var c) && (int)c["PreferredContactMethod"] == 3), host.App.Show());
            }
        }

        [Fact]
        public void FirstDayFeedbackIsSent()
        {
            // A single notification is seeded. Opening it leads to the feedback form used below.
            using (var host = new DroidTestHost(s => Seeds.Account(s).Notifications.Add(new JObject
            {
                ["MessageId"] = 6, ["Type"] = 28, ["Status"] = 1, ["Title"] = "Your first day", ["Body"] = "How was it?", ["CreatedAt"] = DateTime.Today
            })))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(3).Select();
                var list = host.App.Find<MvxRecyclerView>("menuItemsRecyclerView");
                // the anonymous (empty) list cached before sign-in can stay until the cache updater's next round (60 s)
                Assert.True(host.App.WaitFor(() => list.ChildCount == 1, 65000), host.App.Show());
                // The one row is the seeded message. Opening it shows the feedback controls.
                list.GetChildAt(0).PerformClick();
                host.TapWhenReady("feedback_thumbs_up");
                host.App.Type("feedback_comment", "Great team");
                host.TapWhenReady("feedback_submit");

                var message = host.Server.Store.Accounts[Seeds.User].Notifications[0];
                // The app sends its answer as the notification's PayloadValue. The wait ends once
                // the server has stored one.
                Assert.True(host.WaitForServer(() => message["PayloadValue"] != null), host.App.Show());
                // This is an exact string compare, so both the property names and their order in
                // the serialized JSON matter.
                Assert.Equal("{\"Liked\":true,\"FeedbackMessage\":\"Great team\"}", (string)message["PayloadValue"]);
            }
        }
    }
}
