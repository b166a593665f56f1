/*
 * Tests a job opened from the search results: viewing, applying, saving it to the watchlist, and
 * the office address link on a reused pager page. SearchForklift signs in, types a keyword and a
 * place, and returns the result list once it has rows; OpenFirstForkliftJob builds on it and waits
 * for the job page's apply button. The tests read the account's TrackedJobs flags and AppliedJobs
 * in the server store, and the SentIntents recorded by the app host.
 */
using Google.Android.Material.Tabs;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Xunit;

namespace Express.Tests
{
    /// <summary>A job of the search results: its details, applying to it, saving it to the watchlist.</summary>
    public class DroidJobDetailsTests
    {
        /// <summary>Searches for Forklift near Springfield and opens the first result (a tap on the collapsed list first raises it).</summary>
        internal static void OpenFirstForkliftJob(DroidTestHost host)
        {
            var list = SearchForklift(host);
            list.GetChildAt(0).PerformClick();
            list.GetChildAt(0).PerformClick();
            // the apply button showing marks the job page as open.
            Assert.True(host.App.WaitFor(() => host.App.Find("one_click_apply_button")?.IsShown == true), host.App.Show());
        }

        internal static MvxRecyclerView SearchForklift(DroidTestHost host)
        {
            host.SignInToTabs();
            host.TapWhenReady("search_keywords_edit_text");
            host.App.WaitFor(() => host.App.Find("editText_keywords") != null);
            host.App.Type("editText_keywords", "Forklift");
            host.App.Type("editText_location", "Springfield, OK");
            host.TapWhenReady("btn_done");
            var list = host.App.Find<MvxRecyclerView>("jobSearchTableView");
            // the wait's result is not asserted here; callers check the list themselves.
            host.App.WaitFor(() => list.ChildCount > 0, 15000);
            return list;
        }

        [Fact]
        public void OpeningAJobMarksItViewedAndApplyingSendsTheApplication()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); }))
            {
                OpenFirstForkliftJob(host);
                Assert.Contains("job_item_title_text TextView \"Forklift Operator\"", host.App.Show());
                // the posting age is matched as a pattern, so either 2 or 3 days ago passes.
                Assert.Matches("posting_date_text TextView \"Posted [23] days ago\"", host.App.Show());
                var account = host.Server.Store.Accounts[Seeds.User];
                // after the job is only opened, bit 2 of its tracked flags must be set on the
                // server; the save test below checks bit 1 instead.
                Assert.True(host.WaitForServer(() => account.TrackedJobs.TryGetValue(1, out var s) && (s & 2) != 0));
                host.TapWhenReady("one_click_apply_button");
                // the form lists the job once it has loaded the application
                Assert.True(host.App.WaitFor(() => host.App.Find("jobs_applying_for_text")?.IsShown == true, 15000), host.App.Show());
                // the button is enabled by the agreement state; its command needs the loaded applications, shown above
                host.TapWhenReady("confirmButton");
                // the done screen is given up to 20 seconds after the confirm tap.
                Assert.True(host.App.WaitFor(() => host.App.Find("done_button")?.IsShown == true, 20000), host.App.Show());
                host.TapWhenReady("done_button");
                // the job counts as applied on the server only after done is tapped.
                Assert.True(host.WaitForServer(() => account.AppliedJobs.Contains(1)), host.App.Show());
            }
        }

        [Fact]
        public void ASavedJobIsOnTheWatchlistTab()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); }))
            {
                OpenFirstForkliftJob(host);
                host.TapWhenReady("save_text");
                var account = host.Server.Store.Accounts[Seeds.User];
                Assert.True(host.WaitForServer(() => account.TrackedJobs.TryGetValue(1, out var s) && (s & 1) != 0), host.App.Show());

                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(1).Select();
                // the watchlist tab must list the job by its title while no save button is shown
                // there.
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("cell_job_title TextView \"Forklift Operator\"")
                    && host.App.Find("save_text")?.IsShown != true, 15000), host.App.Show());
            }
        }

        [Fact]
        public void TheThirteenthJobsOfficeAddressOpensTheMapsOnce()
        {
            using (var host = new DroidTestHost(s =>
            {
                Seeds.ReadyToApply(s);
                Seeds.JobsAndOffices(s);
                // ids 4 to 15 add twelve more Forklift jobs at the first office, so with the first
                // result the pager has a thirteenth page to reach.
                for (var id = 4; id < 16; id++)
                    s.Jobs.Add(Seeds.Job(id, "Forklift Operator", s.Offices[0], 35.51, -97.50));
            }))
            {
                OpenFirstForkliftJob(host);
                // the pager keeps twelve page views: the thirteenth job's page reuses the first job's
                for (var page = 1; page <= 12; page++)
                    host.App.Select("viewPager", page);
                // intents are counted from before the tap, so only those the address tap sends
                // count; exactly one must come.
                var sent = host.App.SentIntents.Count;
                host.TapWhenReady("telrorix_office_address");
                Assert.Equal(1, host.App.SentIntents.Count - sent);
            }
        }
    }
}
