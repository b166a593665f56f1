/*
 * Tests actions on the My jobs screens against seeds built from Seeds.WithTimeCard or
 * Seeds.WithJob. WeeklyMondayShift adds a weekly Monday shift and an overtime note.
 * LastWeeksTwoDays turns the time card into last week, with two worked days left to submit.
 * Schedule tests open through DroidMyJobsTests.OpenTheAssignmentsSchedule, while others start from
 * the jobs tab at index 2; dates are compared through DayLabel so both sides format alike.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Webkit;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Express.Droid.Views.CustomControls;
using Google.Android.Material.Tabs;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>My jobs: the schedule's next week, its details and pull to refresh; edit hours' day; a tapped day of submit hours;
    /// an interview page's phone link.</summary>
    public class DroidScheduleActionsTests
    {
        /// <summary>
        /// InvariantCulture fixes English day and month names in weekday, month, day, year order,
        /// whatever the device culture, to match the date views' text.
        /// </summary>
        static string DayLabel(DateTime day) => day.ToString("dddd, MMMM d, yyyy", CultureInfo.InvariantCulture);

        /// <summary>This week's card and a Monday shift every week, with the overtime note the details show.</summary>
        static void WeeklyMondayShift(ExpressServer.ExpressStore s)
        {
            var job = Seeds.WithTimeCard(s).MyJobs[0];
            // Day 1, starting 8 hours and ending 16 hours after the beginning of the week, gives
            // one 8-hour Monday shift.
            job["WeekSchedule"] = new JArray(new JObject { ["Day"] = 1, ["ShiftStart"] = Seeds.BeginningOfWeek.AddHours(8), ["ShiftEnd"] = Seeds.BeginningOfWeek.AddHours(16) });
            job["OvertimePolicy"] = "Overtime needs approval.";
        }

        [Fact]
        public void TheNextDayOfTheWeeksLastDayOpensTheNextWeek()
        {
            using (var host = new DroidTestHost(WeeklyMondayShift))
            {
                DroidMyJobsTests.OpenTheAssignmentsSchedule(host);
                host.TapWhenReady("schedule_next_day");
                // A label seven days after the week's beginning means the pager moved into next
                // week.
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("schedule_date TextView \"" + DayLabel(Seeds.BeginningOfWeek.AddDays(7)) + "\""), 15000), host.App.Show());
                // the pager's new adapter took the place of the old one: this week's page is gone
                Assert.DoesNotContain(DayLabel(Seeds.BeginningOfWeek), host.App.Show());
            }
        }

        [Fact]
        public void TheScheduleDetailsShowTheOvertimeNote()
        {
            using (var host = new DroidTestHost(WeeklyMondayShift))
            {
                DroidMyJobsTests.OpenTheAssignmentsSchedule(host);
                host.TapWhenReady("schedule_details_button");
                Assert.True(host.App.WaitFor(() => host.App.Dialog != null && host.App.Show().Contains("\"Overtime needs approval.\"")), host.App.Show());
            }
        }

        [Fact]
        public void PullingTheScheduleReloadsIt()
        {
            // The seed lambda hands out the account so the test can change its time card after the
            // app has loaded.
            ExpressServer.ExpressStore.Account account = null;
            using (var host = new DroidTestHost(s => account = Seeds.WithTimeCard(s)))
            {
                DroidMyJobsTests.OpenTheAssignmentsSchedule(host);
                // the load's HUD covers the page until the week is read
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("schedule_hours TextView \"08\"") && host.App.Dialog == null, 15000), host.App.Show());
                // the office records an hour more on Monday; the pull shows it in place of the old page
                var monday = account.TimeCards[Seeds.JobKey]["Days"][0];
                // Hours and the first event's end are changed together; the view pads hours to two
                // digits, so 9 shows as 09.
                monday["Hours"] = 9;
                monday["Events"][0]["EndTime"] = Seeds.BeginningOfWeek.AddHours(17).AddMinutes(30);
                var pull = host.App.Find<SwipeRefreshLayout>("swipeRefreshLayout");
                // PerformRefresh starts the reload a pull gesture would, and waiting for
                // Refreshing to turn false ensures the new data is in.
                pull.PerformRefresh();
                Assert.True(host.App.WaitFor(() => !pull.Refreshing && host.App.Show().Contains("schedule_hours TextView \"09\""), 15000), host.App.Show());
                Assert.DoesNotContain("schedule_hours TextView \"08\"", host.App.Show());
            }
        }

        /// <summary>Last week's card (its Monday and Tuesday worked), the week left to submit.</summary>
        static void LastWeeksTwoDays(ExpressServer.ExpressStore s)
        {
            // Seven days before the beginning of this week is last week's Monday, where both the
            // card's range and the unsubmitted period start.
            var monday = Seeds.BeginningOfWeek.AddDays(-7);
            var account = Seeds.WithTimeCard(s);
            var card = account.TimeCards[Seeds.JobKey];
            card["EarliestPossible"] = monday;
            // LastPossible is the following Monday, while the unsubmitted period ends six days
            // after the start, on Sunday.
            card["LastPossible"] = monday.AddDays(7);
            // Indices 0 and 1 give Monday and Tuesday, each from 8 to 16 hours with one event
            // covering the shift.
            card["Days"] = new JArray(new[] { 0, 1 }.Select(d => new JObject
            {
                ["Status"] = 1, ["ShiftStart"] = monday.AddDays(d).AddHours(8), ["ShiftEnd"] = monday.AddDays(d).AddHours(16), ["Hours"] = 8, ["Minutes"] = 0,
                ["Events"] = new JArray(new JObject { ["EventType"] = 1, ["StartTime"] = monday.AddDays(d).AddHours(8), ["EndTime"] = monday.AddDays(d).AddHours(16) })
            }));
            // An unsubmitted timesheet for that week makes the submit hours entry appear on the
            // jobs tab.
            account.MyJobs[0]["UnsubmittedTimesheets"] = new JArray(new JObject { ["Key"] = Seeds.JobKey, ["PeriodStart"] = monday, ["PeriodEnd"] = monday.AddDays(6) });
        }

        [Fact]
        public void EditHoursChangesTheDay()
        {
            using (var host = new DroidTestHost(LastWeeksTwoDays))
            {
                DroidMyJobsTests.OpenTheAssignmentsSchedule(host);
                host.TapWhenReady("schedule_edit_hours");
                Assert.True(host.App.WaitFor(() => host.App.Find("edit_hours_clock_time")?.IsShown == true, 15000), host.App.Show());
                var date = host.App.Find<TextView>("edit_hours_date");
                var opened = date.Text;
                // Edit hours may open on either worked day, so the test steps toward the other
                // one: next from Monday, previous otherwise.
                host.TapWhenReady(opened == DayLabel(Seeds.BeginningOfWeek.AddDays(-7)) ? "edit_hours_next_day" : "edit_hours_previous_day");
                // The new label must differ from the opened one and still end in last week's year.
                Assert.True(host.App.WaitFor(() => date.Text != opened && date.Text.EndsWith(", " + Seeds.BeginningOfWeek.AddDays(-7).Year)), host.App.Show());
            }
        }

        [Fact]
        public void EditHoursGoesNoFurtherBackThanTheAssignmentsStart()
        {
            // AssignmentStart six days before the week's beginning is last week's Tuesday, one day
            // after the card's first day.
            using (var host = new DroidTestHost(s => { LastWeeksTwoDays(s); s.Accounts[Seeds.User].MyJobs[0]["AssignmentStart"] = Seeds.BeginningOfWeek.AddDays(-6); }))
            {
                DroidMyJobsTests.OpenTheAssignmentsSchedule(host);
                // the schedule opens on Monday, a day before the assignment: Tuesday's page is edited
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains($"schedule_date TextView \"{DayLabel(Seeds.BeginningOfWeek.AddDays(-7))}\""), 15000), host.App.Show());
                // Next day moves the schedule to Tuesday, so edit hours opens on the assignment's
                // first day.
                host.TapWhenReady("schedule_next_day");
                host.TapWhenReady("schedule_edit_hours");
                Assert.True(host.App.WaitFor(() => host.App.Find("edit_hours_clock_time")?.IsShown == true, 15000), host.App.Show());
                var date = host.App.Find<TextView>("edit_hours_date");
                // the assignment started on Tuesday: its Monday is not the user's to edit
                Assert.True(host.App.WaitFor(() => date.Text == DayLabel(Seeds.BeginningOfWeek.AddDays(-6))), host.App.Show());
                // Previous day must be disabled, because Monday comes before the assignment start.
                Assert.False(host.App.Find("edit_hours_previous_day").Enabled, host.App.Show());
            }
        }

        [Fact]
        public void ATappedDayOfSubmitHoursOpensItsSchedule()
        {
            using (var host = new DroidTestHost(LastWeeksTwoDays))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                // The jobs tab at index 2 lists the seeded unsubmitted timesheet.
                host.TapWhenReady("unsubmitted_timesheet");
                // Both rows, one per worked day, must be bound before a row is selected.
                Assert.True(host.App.WaitFor(() => (host.App.Find("submit_hours_days") as MvxRecyclerView)?.ChildCount == 2, 15000), host.App.Show());
                host.App.Select("submit_hours_days", 1);
                // Selecting row 1, Tuesday, must open the schedule pager on page 1, so the row
                // index maps to the page index.
                Assert.True(host.App.WaitFor(() => host.App.Find("myjobs_schedulePages") is CustomViewPager pages && pages.CurrentItem == 1 && pages.IsShown, 15000), host.App.Show());
            }
        }

        [Fact]
        public void AnInterviewPagesPhoneLinkDials()
        {
            // The interview gets a single detail section whose HTML content holds a tel: link.
            using (var host = new DroidTestHost(s => Seeds.WithJob(s).Interviews[0]["Details"] = new JArray(
                new JObject { ["Title"] = "Where to go", ["Content"] = "<p>Call <a href=\"tel:4055550123\">405-555-0123</a></p>", ["Order"] = 1 })))
            {
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                host.TapWhenReady("upcoming_interview");
                Assert.True(host.App.WaitFor(() => (host.App.Find("interview_section_content") as WebView)?.Data?.Contains("405-555-0123") == true, 15000), host.App.Show());
                // Link follows the tel URL as if it were tapped in the web view; the app must
                // answer with a dial intent.
                host.App.Link("tel:4055550123");
                // Spaces are stripped before comparing, so a number formatted with spaces still
                // matches.
                Assert.True(host.App.WaitFor(() => host.App.SentIntents.Any(i => i.Action == Intent.ActionDial && i.Data.ToString().Replace(" ", "") == "tel:4055550123")), host.App.Show());
            }
        }
    }
}
