using System;
using System.Linq;
using Google.Android.Material.Tabs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    public class DroidMyJobsTests
    {
        /// <summary>Signs in, opens the assignment from the My jobs tab and shows its Schedule tab.</summary>
        internal static void OpenTheAssignmentsSchedule(DroidTestHost host)
        {
            host.SignInToTabs();
            host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
            host.TapText("Forklift Operator (Day)");
            Assert.True(host.App.WaitFor(() => host.App.Find("tabs")?.IsShown == true, 15000), host.App.Show());
            host.App.Find<TabLayout>("tabs").GetTabAt(1).Select();
        }

        [Fact]
        public void TheAssignmentOfMyJobsOpensItsSchedule()
        {
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s)))
            {
                OpenTheAssignmentsSchedule(host);
                // the day of the time card
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains($"schedule_date TextView \"{Seeds.BeginningOfWeek:dddd, MMMM d, yyyy}\""), 15000), host.App.Show());
                // the day's hours: 8:00 to 16:30 less the half-hour break
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("schedule_hours TextView \"08\"")), host.App.Show());
                // the week's time card is read back from the cache with its days' events: the loading HUD closes
                // (asked after the hours, which that read sets: before it the HUD may not be up yet)
                Assert.True(host.App.WaitFor(() => host.App.Dialog == null), host.App.Show());
            }
        }

        [Fact]
        public void WithTheServerGoneMyJobsShowsOneErrorAtATime()
        {
            using (var host = new DroidTestHost(s => Seeds.WithJob(s)))
            {
                host.SignInToTabs();
                host.Server.Dispose();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                Assert.True(host.App.WaitFor(() => host.App.Find("dialog_confirm_btn")?.IsShown == true, 15000), host.App.Show());
                // both of the tab's reads have failed by now; one dismiss clears the screen
                host.App.Wait(3000);
                host.App.Tap("dialog_confirm_btn");
                Assert.True(host.App.Dialog == null, host.App.Show());
            }
        }

        [Fact]
        public void ASubmittedTimeCardIsOnlyOfferedToView()
        {
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s).TimeCards[Seeds.JobKey]["Days"][0]["Status"] = 2))
            {
                OpenTheAssignmentsSchedule(host);
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("schedule_submit_timesheet Button \"View timecard\""), 15000), host.App.Show());
            }
        }

        [Fact]
        public void TodaysShiftIsClockedInBrokenAndClockedOut()
        {
            var today = DateTime.Today;
            using (var host = new DroidTestHost(s =>
            {
                var account = Seeds.WithJob(s);
                account.TimeCards[Seeds.JobKey] = new JObject
                {
                    ["Key"] = Seeds.JobKey, ["CarryOverHours"] = 0, ["EarliestPossible"] = Seeds.BeginningOfWeek,
                    ["Days"] = new JArray(new JObject { ["Status"] = 1, ["ShiftStart"] = today.AddHours(8), ["ShiftEnd"] = today.AddHours(16), ["Events"] = new JArray() })
                };
            }))
            {
                OpenTheAssignmentsSchedule(host);
                host.TapText("Clock in");
                // the device has no position: the user clocks in without one
                host.TapText("No clock in anyways");
                host.TapText("Start break");
                host.TapText("End break");
                host.TapText("Clock out");
                host.TapText("Confirm");

                // the time card the app sent last: the day's work and its break both ended
                Func<int, bool> ended = type => ((JArray)host.Server.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey]["Days"][0]["Events"])
                    .Count(e => (int)e["EventType"] == type && e["EndTime"]?.Type == JTokenType.Date) == 1;
                Assert.True(host.WaitForServer(() => ended(1) && ended(2)), host.App.Show());
                // the day page reads back what clock in wrote
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("timeline_item_title TextView \"Clock out\"")), host.App.Show());
            }
        }
    }
}
