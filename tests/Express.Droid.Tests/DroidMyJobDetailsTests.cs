/*
 * Each test seeds my-jobs data, such as an assignment with a time card, an interview, a
 * notification or tracked jobs, then signs in and opens the my-jobs, messages or watchlist tab.
 * The assignment tests then move between the job's inner tabs, and MapOf finds the location tab's
 * map by walking the fragment tree from the tab bar's fragment manager. Checks poll the shown view
 * tree, the map's markers or the pager's current page.
 */
using System;
using System.Linq;
using Android.Gms.Maps;
using Android.Widget;
using Express.Droid.CustomControls;
using Express.Droid.Views;
using Express.Droid.Views.CustomControls;
using Google.Android.Material.Tabs;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>My jobs: an assignment's details, location and schedule tabs, an interview's details, an unsubmitted week's row; the empty watchlist.</summary>
    public class DroidMyJobDetailsTests
    {
        [Fact]
        public void TheAssignmentsDetailsAndLocationShowItsData()
        {
            // One assignment detail, about parking, is added to the seeded job to appear on its
            // details tab.
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s).MyJobs[0]["AssignmentDetails"] = new JArray(
                new JObject { ["Title"] = "Parking", ["Content"] = "Park behind dock 3", ["Icon"] = "fa,car", ["Order"] = 1 })))
            {
                // The tab bar activity is kept so its fragments can be reached for the map.
                var tabBar = host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                host.TapText("Forklift Operator (Day)");
                // The details show the seeded detail text and the pay.
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("\"Park behind dock 3\"") && host.App.Show().Contains("\"$18.00\""), 15000), host.App.Show());

                host.App.Find<TabLayout>("tabs").GetTabAt(2).Select();
                GoogleMap map = null;
                // The map is searched anew on every poll, since its fragment may not exist yet;
                // the wait needs one marker.
                Assert.True(host.App.WaitFor(() => (map = MapOf(tabBar.SupportFragmentManager))?.Markers.Count == 1, 15000), host.App.Show());
                Assert.Equal(35.5, map.Markers[0].Position.Latitude);
                var window = map.InfoWindowAdapter.GetInfoWindow(map.Markers[0]);
                // The marker's info window shows the job's address.
                Assert.Equal("5 Dock Road", window.FindViewById<TextView>(Droid.Resource.Id.map_tvAddress1).Text);
            }
        }

        [Fact]
        public void AnAssignmentWithoutCoordinatesIsPinnedWhereItsMapCentres()
        {
            // The job's coordinates are removed, so the map has only the device position to go by.
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s).MyJobs[0].Remove("Coordinates")))
            {
                host.SetDeviceLocation(35.4, -97.6);
                // Permission is granted before sign-in, so the map can read the position set
                // above.
                Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>().Wait();
                var tabBar = host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                host.TapText("Forklift Operator (Day)");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("\"$18.00\""), 15000), host.App.Show());

                // the map centres on the device's position, and the job's pin and card are there
                host.App.Find<TabLayout>("tabs").GetTabAt(2).Select();
                GoogleMap map = null;
                Assert.True(host.App.WaitFor(() => (map = MapOf(tabBar.SupportFragmentManager))?.Markers.Count == 1, 15000), host.App.Show());
                // The pin's latitude must become the device's 35.4.
                Assert.True(host.App.WaitFor(() => map.Markers[0].Position.Latitude == 35.4, 15000), host.App.Show());
            }
        }

        /// <summary>
        /// Searches the fragments recursively: a fragment tagged myjobs_map gives its map, and any
        /// other is searched through its child manager. The last map found wins, or null when there
        /// is none.
        /// </summary>
        static GoogleMap MapOf(AndroidX.Fragment.App.FragmentManager fm) =>
            fm.Fragments.Select(f => f.Tag == "myjobs_map" ? ((SupportMapFragment)f).Map : MapOf(f.ChildFragmentManager)).LastOrDefault(m => m != null);

        [Fact]
        public void TheScheduleShowsTheDaysTimelineAndTheWeekCalendarOpensADay()
        {
            // Tuesday is the day after the seeded week's beginning.
            var tuesday = Seeds.BeginningOfWeek.AddDays(1);
            // Adds a Tuesday shift from 8:00 to 16:00, with no events, to the seeded time card.
            using (var host = new DroidTestHost(s => ((JArray)Seeds.WithTimeCard(s).TimeCards[Seeds.JobKey]["Days"]).Add(
                new JObject { ["Status"] = 0, ["ShiftStart"] = tuesday.AddHours(8), ["ShiftEnd"] = tuesday.AddHours(16), ["Events"] = new JArray() })))
            {
                DroidMyJobsTests.OpenTheAssignmentsSchedule(host);
                // The week calendar has one child view per day.
                Assert.True(host.App.WaitFor(() => host.App.Find<CalendarWeekView>("scheduleWeekView").ChildCount == 7, 15000), host.App.Show());
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("timeline_item_title TextView \"Clock out\"")), host.App.Show());
                // Tuesday, then Monday: one of them is not the page it opened on
                foreach (var day in new[] { 1, 0 })
                {
                    host.App.Find<CalendarWeekView>("scheduleWeekView").GetChildAt(day).PerformClick();
                    // Tapping a day turns the schedule pager to that day's index.
                    Assert.True(host.App.WaitFor(() => host.App.Find<CustomViewPager>("myjobs_schedulePages").CurrentItem == day), host.App.Show());
                }
            }
        }

        [Fact]
        public void AnInterviewOpensItsDetails()
        {
            // Interview details with one item, to be shown after tapping the upcoming interview.
            using (var host = new DroidTestHost(s => Seeds.WithJob(s).Interviews[0]["Details"] = new JArray(
                new JObject { ["Title"] = "What to bring", ["Content"] = "Your ID and a pen", ["Order"] = 1 })))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                host.TapWhenReady("upcoming_interview");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("\"Your ID and a pen\"") && host.App.Find("my_job_interview_title")?.IsShown == true, 15000), host.App.Show());
            }
        }

        [Fact]
        public void AnInterviewFeedbackMessageOpensTheOfficesInterviewDetails()
        {
            // One stored message, titled as interview feedback, for an account with jobs and
            // offices.
            using (var host = new DroidTestHost(s => { Seeds.JobsAndOffices(s); Seeds.Account(s).Notifications.Add(new JObject
                { ["MessageId"] = 6, ["Type"] = 24, ["Status"] = 2, ["Title"] = "How was your interview?", ["CreatedAt"] = DateTime.Today }); }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(3).Select();
                // the anonymous (empty) list cached before sign-in can stay until the cache updater's next round (60 s)
                Assert.True(host.App.WaitFor(() => host.App.Find<MvxRecyclerView>("menuItemsRecyclerView").ChildCount == 1, 65000), host.App.Show());
                // Tapping the message opens the office's interview details.
                host.App.Find<MvxRecyclerView>("menuItemsRecyclerView").GetChildAt(0).PerformClick();
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("interview_details_office TextView \"Springfield North\""), 15000), host.App.Show());
                // The what-to-bring text holds more than one line.
                Assert.True(host.App.Find<TextView>("interview_details_bring").Text.Split('\n').Length > 1, host.App.Show());
            }
        }

        [Fact]
        public void AnEmptyWatchlistSaysSoForSavedAndAppliedJobs()
        {
            // a job only viewed is on neither list
            using (var host = new DroidTestHost(s => { Seeds.JobsAndOffices(s); Seeds.Account(s).TrackedJobs[1] = 2; }))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(1).Select();
                TextView noData = null;
                // noData is assigned while polling; the wait needs the empty-state title to be
                // shown with text.
                Assert.True(host.App.WaitFor(() => (noData = host.App.Find<TextView>("track_no_data_title")).IsShown && noData.Text != "", 15000), host.App.Show());
                var saved = noData.Text;
                // The watchlist's second tab has its own empty text, so the text must change.
                host.App.Find<TabLayout>("track_view_tabs").GetTabAt(1).Select();
                Assert.True(host.App.WaitFor(() => noData.IsShown && noData.Text != saved && noData.Text != ""), host.App.Show());
            }
        }

        [Fact]
        public void TheUnsubmittedWeekOpensSubmitHours()
        {
            // One unsubmitted week for the seeded job, starting at the week's beginning.
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s).MyJobs[0]["UnsubmittedTimesheets"] = new JArray(
                new JObject { ["Key"] = Seeds.JobKey, ["PeriodStart"] = Seeds.BeginningOfWeek, ["PeriodEnd"] = Seeds.BeginningOfWeek.AddDays(6) })))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                host.TapWhenReady("unsubmitted_timesheet");
                // The row opens submit hours, which is recognised by its submit button.
                Assert.True(host.App.WaitFor(() => host.App.Find("submit_hours_submit")?.IsShown == true, 15000), host.App.Show());
            }
        }
    }
}
