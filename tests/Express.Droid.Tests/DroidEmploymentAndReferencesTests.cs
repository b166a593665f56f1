/*
 * Exercises the profile's employment history and references screens. Each test seeds the server
 * store through DroidTestHost, opens a row with OpenProfileRow, works the form and then polls the
 * stored Profile lists with WaitForServer. Form fields are filled by writing to each
 * FormFieldView's EditText and calling App.Pump before the save tap. Dates are chosen in a month
 * and year picker, and deletes are checked by the stored array becoming empty. Screen checks
 * search the App.Show dump for quoted texts and error backgrounds.
 */
using System.Linq;
using Android.Widget;
using Express.Droid.CustomControls;
using Google.Android.Material.Tabs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>Profile → employment history and references: the lists show what is stored, an added item is saved on the server.</summary>
    public class DroidEmploymentAndReferencesTests
    {
        [Fact]
        public void AnAddedPastJobIsSavedAndListed()
        {
            // one stored past job, so the list has a known row, Acme, to wait for before adding.
            using (var host = new DroidTestHost(s => Seeds.Account(s).Profile["api/profile/workhistories"] = new JArray(
                new JObject { ["Id"] = 1, ["CompanyName"] = "Acme", ["EndingJobTitle"] = "Clerk", ["Duties"] = "Filing" })))
            {
                OpenProfileRow(host, "Employment history");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("\"Acme\""), 15000), host.App.Show());
                host.TapWhenReady("employment_history_add");
                Assert.True(host.App.WaitFor(() => host.App.Find("viewFormField7")?.IsShown == true, 15000), host.App.Show());
                // each tuple keeps a field id with the text the test puts in it; the company and
                // duties are checked on the server below.
                foreach (var (id, text) in new[] { ("viewFormField7", "Globex"), ("viewFormField5", "Welder"), ("viewFormField13", "Welding frames") })
                    host.App.Find<FormFieldView>(id).EditText.Text = text;
                // the texts are set on the views without typing, so the app is pumped before the
                // save tap, as every form in this file does.
                host.App.Pump();
                host.TapWhenReady("saveNewPastJobButton");

                var jobs = (JArray)host.Server.Store.Accounts[Seeds.User].Profile["api/profile/workhistories"];
                // the new job must be stored with the typed company and duties.
                Assert.True(host.WaitForServer(() => jobs.Any(j => (string)j["CompanyName"] == "Globex" && (string)j["Duties"] == "Welding frames"), 15000), host.App.Show());
                // back on the list, reloaded from the server
                Assert.True(host.App.WaitFor(() => host.App.Find("employment_history_list")?.IsShown == true && host.App.Show().Contains("\"Globex\""), 15000), host.App.Show());
            }
        }

        [Fact]
        public void AnEditedPastJobIsUpdated()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s).Profile["api/profile/workhistories"] = new JArray(
                new JObject { ["Id"] = 1, ["CompanyName"] = "Acme", ["EndingJobTitle"] = "Clerk", ["Duties"] = "Filing", ["FromDate"] = "Jan 2019", ["ToDate"] = "Feb 2020" })))
            {
                OpenProfileRow(host, "Employment history");
                host.TapText("Acme");
                // the form opens filled from the stored record; the duties field showing Filing
                // marks it loaded.
                Assert.True(host.App.WaitFor(() => (host.App.Find("viewFormField13") as FormFieldView)?.EditText.Text == "Filing", 15000), host.App.Show());
                host.App.Find<FormFieldView>("viewFormField13").EditText.Text = "Typing";
                host.App.Pump();
                host.TapWhenReady("saveNewPastJobButton");

                var jobs = (JArray)host.Server.Store.Accounts[Seeds.User].Profile["api/profile/workhistories"];
                // the edit updates the one record instead of adding one: the count stays 1, the
                // duties change and the untouched end date Feb 2020 is kept.
                Assert.True(host.WaitForServer(() => jobs.Count == 1 && (string)jobs[0]["Duties"] == "Typing" && (string)jobs[0]["ToDate"] == "Feb 2020", 15000), host.App.Show());
            }
        }

        [Fact]
        public void AFieldLeftEmptyShowsItsError()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                OpenProfileRow(host, "Employment history");
                host.TapWhenReady("employment_history_add");
                Assert.True(host.App.WaitFor(() => host.App.Find("viewFormField7")?.IsShown == true, 15000), host.App.Show());
                host.App.Type("viewFormField7", "");
                // the empty company field alone shows no error border yet.
                Assert.DoesNotContain("backgound_form_field_error", host.App.Show());
                // leaving the field (the next one takes the focus) validates it: its border turns to the error one
                host.App.Type("viewFormField3", "Springfield");
                // the empty field's EditText carries the error background, while the newly filled
                // Springfield field must not.
                Assert.Contains("form_edit_field_edit_text EditText \"\" [backgound_form_field_error]", host.App.Show());
                Assert.DoesNotContain("\"Springfield\" [backgound_form_field_error]", host.App.Show());
            }
        }

        [Fact]
        public void APastJobsDatesArePickedByMonthAndYearAndTheJobDeleted()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s).Profile["api/profile/workhistories"] = new JArray(
                new JObject { ["Id"] = 1, ["CompanyName"] = "Acme", ["EndingJobTitle"] = "Clerk", ["Duties"] = "Filing", ["FromDate"] = "01/2019", ["ToDate"] = "02/2020" })))
            {
                OpenProfileRow(host, "Employment history");
                host.TapText("Acme");
                // the start date field shows the stored 01/2019 once the record has loaded.
                Assert.True(host.App.WaitFor(() => (host.App.Find("viewFormField6") as FormFieldView)?.EditText.Text == "01/2019", 15000), host.App.Show());
                host.TapWhenReady("startingJobDateIcon");
                Assert.True(host.App.WaitFor(() => host.App.Find("month_year_picker")?.IsShown == true), host.App.Show());
                // the year picker counts from 1900, so 2018 - 1900 = 118 picks 2018; the month
                // picker counts from zero, so 4 is May, which gives the 05/2018 asserted below.
                host.App.Select("year_picker", 2018 - 1900);
                host.App.Select("month_picker", 4);
                host.TapWhenReady("month_year_picker_done");
                Assert.Equal("05/2018", host.App.Find<FormFieldView>("viewFormField6").EditText.Text);
                // done both writes the picked date into the field and hides the picker.
                Assert.False(host.App.Find("month_year_picker").IsShown, host.App.Show());

                host.TapWhenReady("delete_past_job");
                var jobs = host.Server.Store.Accounts[Seeds.User].Profile;
                // the profile dictionary is read again on each poll, and the stored list must be
                // empty after the delete.
                Assert.True(host.WaitForServer(() => !((JArray)jobs["api/profile/workhistories"]).Any(), 15000), host.App.Show());
            }
        }

        [Fact]
        public void AnAddedReferenceIsSaved()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                OpenProfileRow(host, "References");
                host.TapWhenReady("references_add");
                Assert.True(host.App.WaitFor(() => host.App.Find("nameHolder")?.IsShown == true, 15000), host.App.Show());
                host.App.Find<FormFieldView>("nameHolder").EditText.Text = "John Smith";
                // as the ids stand, the phone number goes into the field under departmentHolder.
                host.App.Find<FormFieldView>("departmentHolder").EditText.Text = "4055550123";
                host.App.Pump();
                host.TapWhenReady("save");

                var account = host.Server.Store.Accounts[Seeds.User];
                // the references key may be absent before the first save, hence TryGetValue.
                Assert.True(host.WaitForServer(() => account.Profile.TryGetValue("api/profile/references", out var refs) && refs.Any(r => (string)r["Name"] == "John Smith"), 15000), host.App.Show());
                Assert.True(host.App.WaitFor(() => host.App.Find("references_list")?.IsShown == true && host.App.Show().Contains("\"John Smith\""), 15000), host.App.Show());
            }
        }

        [Fact]
        public void AReferenceIsDeleted()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s).Profile["api/profile/references"] = new JArray(
                new JObject { ["Id"] = 1, ["Name"] = "John Smith", ["ReferenceType"] = new JObject { ["Id"] = 1, ["Name"] = "Professional" }, ["BusinessPhone"] = "4055550123" })))
            {
                OpenProfileRow(host, "References");
                host.TapText("John Smith");
                host.TapWhenReady("delete_reference");
                var profile = host.Server.Store.Accounts[Seeds.User].Profile;
                Assert.True(host.WaitForServer(() => !((JArray)profile["api/profile/references"]).Any(), 15000), host.App.Show());
                // once the only reference is gone, the list's empty view is shown.
                Assert.True(host.App.WaitFor(() => host.App.Find("references_empty")?.IsShown == true, 15000), host.App.Show());
            }
        }

        /// <summary>
        /// signs in, selects the tab at index 4 and taps the named row by its text; every test here
        /// starts with it.
        /// </summary>
        static void OpenProfileRow(DroidTestHost host, string row)
        {
            host.SignInToTabs();
            host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
            host.TapText(row);
        }
    }
}
