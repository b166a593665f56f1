/*
 * Tests the first tab's job search against seeded jobs and offices: keyword filtering, narrowing
 * by radius, and searching at the device's position. Each test reaches the tab bar, either through
 * the tour's skip or through SignInToTabs. It then opens the search fields from
 * search_keywords_edit_text, types into them and taps btn_done. Finally it counts the rows of
 * jobSearchTableView or inspects the server's request log.
 */
using System.Linq;
using Express.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Xunit;

namespace Express.Tests
{
    /// <summary>Job search on the first tab: the keyword filter and the result list.</summary>
    public class DroidJobSearchTests
    {
        [Fact]
        public void SearchingForAKeywordListsTheMatchingJobs()
        {
            using (var host = new DroidTestHost(store => { Seeds.Account(store); Seeds.JobsAndOffices(store); }))
            {
                // without a sign-in the app starts on the tour; skipping it leads to the tab bar.
                host.WaitForActivity<TourGetStartedView>();
                host.TapWhenReady("tvSkip");
                host.WaitForActivity<TabBarView>();

                host.TapWhenReady("search_keywords_edit_text");
                Assert.True(host.App.WaitFor(() => host.App.Find("editText_keywords") != null), host.App.Show());
                host.App.Type("editText_keywords", "Forklift");
                host.App.Type("editText_location", "Springfield, OK");
                host.TapWhenReady("btn_done");

                var list = host.App.Find<MvxRecyclerView>("jobSearchTableView");
                // the wait's result isn't asserted, since the exact count check below fails if no
                // rows came.
                host.App.WaitFor(() => list.ChildCount > 0, 15000);
                // of the seeded jobs, only the forklift one matches the keyword.
                Assert.Equal(1, list.ChildCount);
                Assert.Contains("Forklift Operator", host.App.Show());
                Assert.DoesNotContain("Warehouse Associate", host.App.Show());
            }
        }

        [Fact]
        public void RefiningToTheSmallestRadiusDropsTheFartherJob()
        {
            using (var host = new DroidTestHost(store => { Seeds.Account(store); Seeds.JobsAndOffices(store); }))
            {
                host.SignInToTabs();
                host.TapWhenReady("search_keywords_edit_text");
                host.App.WaitFor(() => host.App.Find("editText_location") != null);
                host.App.Type("editText_location", "Springfield, OK");
                host.TapWhenReady("btn_done");
                var list = host.App.Find<MvxRecyclerView>("jobSearchTableView");
                // without a keyword, both seeded jobs are listed.
                Assert.True(host.App.WaitFor(() => list.ChildCount == 2, 15000), host.App.Show());

                host.TapWhenReady("refine_button");
                // the warehouse job is 10 km away: beyond the smallest radius (5 mi)
                Assert.True(host.App.WaitFor(() => host.App.Find("seekbarMaxDistance")?.IsShown == true), host.App.Show());
                // index 0 is the seek bar's lowest position.
                host.App.Select("seekbarMaxDistance", 0);
                host.TapWhenReady("filter_apply");
                // the same list view is read again after the filter: one row left and no warehouse
                // title.
                Assert.True(host.App.WaitFor(() => list.ChildCount == 1 && !host.App.Show().Contains("Warehouse Associate"), 15000), host.App.Show());
            }
        }

        [Fact]
        public void UseCurrentLocationSearchesAtTheDevicesPosition()
        {
            using (var host = new DroidTestHost(store => { Seeds.Account(store); Seeds.JobsAndOffices(store); }))
            {
                // the device's position, which the search must send as its coordinates below.
                host.SetDeviceLocation(35.5, -97.5);
                host.WaitForActivity<TourGetStartedView>();
                host.TapWhenReady("tvSkip");
                host.WaitForActivity<TabBarView>();

                host.TapWhenReady("search_keywords_edit_text");
                Assert.True(host.App.WaitFor(() => host.App.Find("editText_location") != null), host.App.Show());
                host.App.Type("editText_location", "Spr");
                // the suggestions for "Spr" have come (its place) before location is enabled
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Springfield, OK"), 15000), host.App.Show());
                host.TapText("Enable location");
                host.TapText("Use current location");
                host.TapWhenReady("btn_done");

                // the search request body must carry the device's latitude and longitude exactly
                // as set; on failure the whole request log is the message.
                Assert.True(host.WaitForServer(() => host.Server.Store.RequestLog.ToList().Any(l => l.StartsWith("POST api/jobs/search")
                    && l.Contains("\"Coordinates\":{\"Latitude\":35.5,\"Longitude\":-97.5}")), 15000), string.Join("\n", host.Server.Store.RequestLog));
            }
        }
    }
}
