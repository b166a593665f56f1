/*
 * Covers three flows on the profile tab. Application agreement acknowledgements are ticked and
 * saved; a sweepstake teaser opens its page, which closes with "later"; and the next-shift card
 * survives the profile reloading its sections and opens its job. Each test seeds the store through
 * the DroidTestHost callback, signs in, selects tab index 4 and then checks the UI dump or the
 * server's store.
 */
using Google.Android.Material.Tabs;
using MvvmCross.Droid.Support.V7.RecyclerView;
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
                // Save starts disabled and only becomes usable once the acknowledgements are
                // ticked.
                Assert.False(host.App.Find("agreement_save").Enabled);

                // the screen's load sets the boxes from the server: once it is in, tick what it left unticked
                host.WaitForLoaded<Express.ViewModels.Profile.ApplicationAgreementViewModel>();
                // Only boxes still unticked are checked, so a box the load already set is left as
                // it is.
                foreach (var id in new[] { "agreement_accept", "agreement_age", "agreement_eligible" })
                    if (!host.App.Find<Android.Widget.CheckBox>(id).Checked) host.App.Check(id);
                host.TapWhenReady("agreement_save");

                var account = host.Server.Store.Accounts[Seeds.User];
                // The profile store keys writes by API path. The wait ends once the agreements
                // entry has arrived.
                Assert.True(host.WaitForServer(() => account.Profile.ContainsKey("api/profile/agreements")), host.App.Show());
                Assert.True((bool)account.Profile["api/profile/agreements"]["IsAuthorized"]);
                // The test asserts two of the three flags sent; the eligibility box is ticked but
                // not asserted here.
                Assert.True((bool)account.Profile["api/profile/agreements"]["MeetsAgeRequirement"]);
            }
        }

        [Fact]
        public void TheSweepstakeTeaserOpensTheSweepstake()
        {
            using (var host = new DroidTestHost(s =>
            {
                Seeds.Account(s);
                s.Sweepstake = new Newtonsoft.Json.Linq.JObject { ["IsOn"] = true, ["Title"] = "Win a bike", ["Teaser"] = "Enter by Friday", ["MessageBody"] = "One winner a week", ["Url"] = "https://example.com/draw", ["HourlyInterval"] = 1000 };
            }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                host.TapText("Enter by Friday");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("sweepstake_view_message TextView \"One winner a week\"")), host.App.Show());
                host.TapWhenReady("sweepstake_later");
                // The "later" control must close the page, so the wait ends when the control is
                // gone.
                Assert.True(host.App.WaitFor(() => host.App.Find("sweepstake_later") == null), host.App.Show());
            }
        }

        [Fact]
        public void TheNextShiftOnTheProfileOpensItsJob()
        {
            // the profile reads the next shift from the past assignments (MyJobtype Past)
            using (var host = new DroidTestHost(s => { var a = Seeds.WithTimeCard(s); var job = a.MyJobs[0]; job["ShiftStart"] = System.DateTime.Today.AddDays(1).AddHours(8);
                // The shift start is set before the clone, so both jobs begin tomorrow at 8:00.
                // The clone gets its own key and keeps the original type. The original is switched
                // to type 2 only after cloning, so the clone is unaffected.
                var active = (Newtonsoft.Json.Linq.JObject)job.DeepClone(); active["Key"] = "A2-0"; a.MyJobs.Add(active); job["Type"] = 2; }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(4).Select();
                // This uses a longer 30 s wait than the other screens: the card appears only after
                // the profile has read the jobs.
                Assert.True(host.App.WaitFor(() => host.App.Find("next_shift_job")?.IsShown == true, 30000), host.App.Show());
                // back from a resource page the profile reloads its sections from the device's cache: the next shift stays
                host.TapText("Time entry instructions");
                Assert.True(host.App.WaitFor(() => host.App.Find("instruction_title")?.IsShown == true, 15000), host.App.Show());
                var sections = host.App.Find<MvxRecyclerView>("profile_items");
                // The list's ItemsSource is kept before leaving. A different reference after Back
                // proves the sections were rebuilt rather than just kept, and the next-shift card
                // must still be among them.
                var shown = sections.ItemsSource;
                host.App.Back();
                Assert.True(host.App.WaitFor(() => sections.ItemsSource != shown, 15000), host.App.Show());
                Assert.True(host.App.WaitFor(() => host.App.Find("next_shift_job")?.IsShown == true), host.App.Show());
                Assert.Contains("next_shift_client TextView \"Acme Storage\"", host.App.Show());
                Assert.Contains("profile_completion_status TextView \"Your profile is", host.App.Show());
                // Tapping the job title on the card must open the job's tabbed screen.
                host.TapText("Forklift Operator");
                // the job's screen opens (its schedule tab is asked for before the feature check enables it: see README)
                Assert.True(host.App.WaitFor(() => host.App.Find("tabs")?.IsShown == true, 15000), host.App.Show());
            }
        }
    }
}
