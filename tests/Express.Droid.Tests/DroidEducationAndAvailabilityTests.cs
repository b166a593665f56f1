/*
 * Drives the Android app through the profile's education and availability screens and checks what
 * reaches the test server's store. Each test builds a DroidTestHost whose seed lambda prepares the
 * server store, signs in, selects the tab at index 4 and taps a row by its text. The education
 * tests share AddEducation for that path and for the form's first two fields. Server results are
 * polled with WaitForServer on the account's Profile dictionary, keyed by API path, and screen
 * results with App.WaitFor; each failing assertion carries the App.Show dump of the view tree as
 * its message.
 */
using System.Linq;
using Express.Droid.CustomControls;
using Google.Android.Material.Tabs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → education training and preferred availability: what the user enters is saved on the server.</summary>
    public class DroidEducationAndAvailabilityTests
    {
        /// <summary>Signs in, opens Profile → Education training → the add button, and fills the school and its start.</summary>
        private static void AddEducation(DroidTestHost host, string addButton, string school, string from)
        {
            host.SignInToTabs();
            host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
            host.TapText("Education training");
            host.TapText(addButton);
            // the school is written straight into the field's EditText, so the wait first checks
            // that the view under viewFormField3 is already a FormFieldView; the cast in the next
            // line needs that.
            Assert.True(host.App.WaitFor(() => host.App.Find("viewFormField3") is FormFieldView), host.App.Show());
            host.App.Find<FormFieldView>("viewFormField3").EditText.Text = school;
            // the start date goes through Type on the edit_text id, while the school above is set
            // directly on its EditText.
            host.App.Type("edit_text", from);
        }

        [Fact]
        public void AnAddedTechnicalTrainingIsSaved()
        {
            using (var host = new DroidTestHost(s =>
            {
                Seeds.Account(s);
                // one skill-trade licence lookup item, so the subject list offers a single row,
                // Welding, which the test taps by its text.
                s.Lookups["api/lookup/skilltradelicenses"] = new JObject { ["Items"] = new JArray(new JObject { ["Id"] = 3, ["Name"] = "Welding" }) };
            }))
            {
                AddEducation(host, "Add technical training (maximum 1)", "City Tech", "05/2020");
                // the picker under viewFormDatePicker6 opens the subject list; after the pick,
                // training_list_back returns to the form with the subject kept, as the stored
                // record below shows.
                host.TapWhenReady("viewFormDatePicker6");
                host.TapText("Welding");
                host.TapWhenReady("training_list_back");
                host.TapWhenReady("saveTrainingProgramButton");

                // a local function that reads the stored education list afresh on each poll and
                // yields an empty array until the first save creates the key, so Any in the wait
                // below is false instead of failing.
                JToken Items() => host.Server.Store.Accounts[Seeds.User].Profile.TryGetValue("api/profile/educationhistoryitem", out var list) ? list : new JArray();
                // the stored record must carry both the typed school and the picked subject, which
                // is nested as an object with a Name.
                Assert.True(host.WaitForServer(() => Items().Any(i => (string)i["Institution"] == "City Tech" && (string)i["Subject"]["Name"] == "Welding"), 15000), host.App.Show());
                // the list shows the new record in place of the add button
                Assert.True(host.App.WaitFor(() => (host.App.Find("education_institution") as Android.Widget.TextView)?.Text == "City Tech", 15000), host.App.Show());
            }
        }

        [Fact]
        public void AnAddedUndergraduateEducationShowsItsMajor()
        {
            using (var host = new DroidTestHost(s =>
            {
                Seeds.Account(s);
                // each lookup holds one item, so the major list shows Nursing and the degree list
                // shows Bachelor.
                s.Lookups["api/lookup/majorstudiessubjects"] = new JObject { ["Items"] = new JArray(new JObject { ["Id"] = 6, ["Name"] = "Nursing" }) };
                s.Lookups["api/lookup/degrees"] = new JObject { ["Items"] = new JArray(new JObject { ["Id"] = 8, ["Name"] = "Bachelor" }) };
            }))
            {
                AddEducation(host, "Add undergraduate or graduate school (maximum 2)", "State University", "09/2016");
                // the form shows its subtitle, and the school field its header
                Assert.Contains("training_subtitle TextView \"Tell us about a college or university you attended.\"", host.App.Show());
                Assert.Contains("textViewFormFieldHeader TextView \"Undergraduate or graduate school\"", host.App.Show());
                host.TapWhenReady("viewFormDatePicker6");
                host.TapText("Nursing");
                host.TapWhenReady("training_list_back");
                host.TapWhenReady("viewFormDatePicker2");
                host.TapText("Bachelor");
                host.TapWhenReady("training_list_back");
                host.TapWhenReady("saveTrainingProgramButton");

                // the list row joins major and degree with " | ": "Nursing" and "Bachelor" give
                // "Nursing | Bachelor".
                Assert.True(host.App.WaitFor(() => (host.App.Find("education_subject") as Android.Widget.TextView)?.Text == "Nursing | Bachelor", 15000), host.App.Show());

                // a tap on the saved row reopens it filled; a changed school is saved in its place
                host.TapText("State University");
                // the wait needs both the delete button of the reopened record and the school
                // field filled with the stored name before that name is overwritten.
                Assert.True(host.App.WaitFor(() => host.App.Find("training_delete")?.IsShown == true && host.App.Find<FormFieldView>("viewFormField3").EditText.Text == "State University", 15000), host.App.Show());
                host.App.Find<FormFieldView>("viewFormField3").EditText.Text = "City College";
                host.TapWhenReady("saveTrainingProgramButton");
                Assert.True(host.App.WaitFor(() => (host.App.Find("education_institution") as Android.Widget.TextView)?.Text == "City College", 15000), host.App.Show());
            }
        }

        [Fact]
        public void ADegreeListTheServerSendsWithoutItemsStillOpens()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                AddEducation(host, "Add undergraduate or graduate school (maximum 2)", "State University", "09/2016");
                // the server knows no degrees: the lookup answers without items
                host.TapWhenReady("viewFormDatePicker2");
                // the list screen opening, shown by its back button, is all that is checked.
                Assert.True(host.App.WaitFor(() => host.App.Find("training_list_back")?.IsShown == true, 15000), host.App.Show());
            }
        }

        [Fact]
        public void ThePreferredAvailabilityIsSaved()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("Preferred availability");
                host.TapWhenReady("availability_monday");
                host.TapWhenReady("availability_part_time");
                host.TapWhenReady("saveButton");

                var profile = host.Server.Store.Accounts[Seeds.User].Profile;
                // only the tapped day and employment type may be true; Tuesday, left untouched,
                // must be stored as false.
                Assert.True(host.WaitForServer(() => profile.TryGetValue("api/profile/availability", out var a) && (bool)a["Monday"] && (bool)a["EmploymentTypePartTime"] && !(bool)a["Tuesday"], 15000), host.App.Show());
            }
        }

        [Fact]
        public void AvailableTodayIsSavedForTheOffice()
        {
            // Seeds.Account returns the account, and the seed puts one office record into its
            // dates-available list.
            using (var host = new DroidTestHost(s => Seeds.Account(s).Profile["api/profile/datesavailable"] = new JArray(new JObject { ["OfficeName"] = "Downtown", ["SiteCtlNum"] = 5, ["Pid"] = 1 })))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                // counts the GETs of the dates-available path in a copy of the request log taken
                // with ToList; the count before the tap is the base for the wait below.
                int DatesRead() => host.Server.Store.RequestLog.ToList().Count(l => l.StartsWith("GET api/profile/datesavailable"));
                var read = DatesRead();
                host.TapText("Set availability");
                // the dates are read to open the screen, and read again as it opens (no spinner): the tap comes after that read's answer
                Assert.True(host.App.WaitFor(() => host.App.Find("availability_status_today") != null && DatesRead() >= read + 2), host.App.Show());
                // the view model must also report loaded before the today toggle is tapped.
                host.WaitForLoaded<Express.ViewModels.Profile.AvailabilityStatusViewModel>();
                host.TapWhenReady("availability_status_today");
                host.TapWhenReady("availability_status_save");

                var profile = host.Server.Store.Accounts[Seeds.User].Profile;
                // Single requires that the list still holds exactly the one seeded office record
                // after the save; Today must be true and Tomorrow false, read as nullable so a
                // missing flag fails the check.
                Assert.True(host.WaitForServer(() => profile["api/profile/datesavailable"].Single() is JToken d && (bool?)d["Today"] == true && (bool?)d["Tomorrow"] == false, 15000), host.App.Show());
                // back on the profile, the summary tells the user is available
                Assert.True(host.App.WaitFor(() => (host.App.Find("availability_summary_title") as Android.Widget.TextView)?.Text == "Available", 15000), host.App.Show());
            }
        }
    }
}
