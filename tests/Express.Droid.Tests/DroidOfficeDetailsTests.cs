using Xunit;

namespace Express.Tests
{
    public class DroidOfficeDetailsTests
    {
        /// <summary>Searches and switches to the office search; returns the results list once it shows the offices.</summary>
        internal static MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerView SearchOffices(DroidTestHost host)
        {
            var list = DroidJobDetailsTests.SearchForklift(host);
            // the job search has finished (refine is enabled again) before the mode changes
            host.App.WaitFor(() => host.App.Find("refine_button").Enabled);
            host.TapWhenReady("search_mode_image_view");
            host.TapWhenReady("search_mode_offices_button");
            Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Springfield North"), 15000), host.App.Show());
            return list;
        }

        /// <summary>Searches, switches to the office search and opens the first office (a tap selects it, the next opens it).</summary>
        internal static void OpenSpringfieldNorth(DroidTestHost host)
        {
            var list = SearchOffices(host);
            list.GetChildAt(0).PerformClick();
            list.GetChildAt(0).PerformClick();
        }

        [Fact]
        public void AnOfficeOfTheOfficeSearchOpensItsDetailsAndApplyingPastTheDailyLimitIsRefused()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); s.MaxDailyOfficeApplications = 0; }))
            {
                OpenSpringfieldNorth(host);
                Assert.True(host.App.WaitFor(() => host.App.Find("office_name")?.IsShown == true), host.App.Show());
                Assert.Contains("office_name TextView \"Springfield North\"", host.App.Show());

                host.TapWhenReady("office_apply_button");
                // the command needs the loaded applications: the form lists them once loaded
                Assert.True(host.App.WaitFor(() => host.App.Find("jobs_applying_for_text")?.IsShown == true, 15000), host.App.Show());
                host.TapWhenReady("confirmButton");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Limit reached"), 20000), host.App.Show());
                Assert.False(host.Server.Store.Accounts[Seeds.User].TrackedOffices.ContainsKey(101));
            }
        }
    }
}
