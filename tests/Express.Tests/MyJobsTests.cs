/*
 * Covers My Jobs data and the device calendar. A live read of one assignment type must replace
 * only that type's rows in the device cache. An ended assignment must drop from the list while the
 * interview stays. A shift must be written to a calendar chosen from the device's calendars
 * through Plugin.Calendars.
 */
using System;
using System.Linq;
using Express.DtoModels;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.Services.Data.Impl.Rest;
using Express.ViewModels.MyJobs;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Xunit;

namespace Express.Tests
{
    public class MyJobsTests
    {
        [Fact]
        public void ALiveReadOfTheActiveAssignmentsKeepsTheCachedPastOnes()
        {
            // The seeded assignment is cloned into a second row of type 2 with its own key, giving
            // one past row alongside the active one.
            using (var host = new DroidTestHost(s => { var a = Seeds.WithTimeCard(s); var past = (Newtonsoft.Json.Linq.JObject)a.MyJobs[0].DeepClone(); past["Key"] = "P1-0"; past["Type"] = 2; a.MyJobs.Add(past); }))
            {
                var jobs = host.SignIn().MyJobsService;
                // Both types are read live in turn, so the cache holds one row of each.
                Assert.Single(host.Run(jobs.GetMyJobs(MyJobType.Past, CachedRequestMode.Live)).Value);
                Assert.Single(host.Run(jobs.GetMyJobs(MyJobType.Active, CachedRequestMode.Live)).Value);
                // the active rows replaced in the device's cache, the past one is still there
                Assert.Equal("P1-0", Assert.Single(host.Run(jobs.GetMyJobs(MyJobType.Past, CachedRequestMode.Cached)).Value).Key);
            }
        }

        [Fact]
        public void AnAssignmentThatEndedLeavesTheActiveListAndTheInterviewStays()
        {
            using (var host = new DroidTestHost(s => Seeds.WithJob(s)))
            {
                host.SignIn();
                var myJobs = host.Load<MyJobsViewModel>();
                host.Run(myJobs.FetchJobs(true));
                // Items is a list of sections, so rows are flattened with SelectMany before their
                // types are tested.
                Assert.Contains(myJobs.Items.SelectMany(s => s.Items), i => i is MyJobSummaryViewModel);

                // the last active assignment ends: a refresh shows only the interview
                host.Server.Store.Accounts[Seeds.User].MyJobs.Clear();
                host.Run(myJobs.FetchJobs(true));
                Assert.DoesNotContain(myJobs.Items.SelectMany(s => s.Items), i => i is MyJobSummaryViewModel);
                Assert.Contains(myJobs.Items.SelectMany(s => s.Items), i => i is MyJobInterviewViewModel);
            }
        }

        [Fact]
        public void AShiftIsAddedToTheChosenDeviceCalendar()
        {
            using (var host = new DroidTestHost(s => Seeds.WithJob(s)))
            {
                host.WaitForActivity<Express.Droid.Views.TourGetStartedView>();
                // A uniquely named, editable calendar is created, so calendars and events left by
                // earlier runs cannot match.
                var calendar = new Calendar { Name = "Work " + Guid.NewGuid().ToString("N"), CanEditEvents = true };
                host.Run(CrossCalendars.Current.AddOrUpdateCalendarAsync(calendar));
                var start = DateTime.Today.AddDays(1).AddHours(8);
                var shift = new CalendarEventDto { Name = "Forklift Operator", Start = start, End = start.AddHours(8), Description = "Forklift Operator", Location = "Acme Storage" };
                // The table receives the device's calendars and the new calendar's ExternalID as
                // the chosen calendar.
                var table = host.Load<CalendarTableViewModel>(new CalendarTableViewModel.CalendarTableViewParameters
                {
                    CalendarEvent = shift,
                    CalendarEventWeek = new[] { shift },
                    Calendars = host.Run(CrossCalendars.Current.GetCalendarsAsync()),
                    CalendarId = calendar.ExternalID
                });

                table.TodayCommand.Execute(null);
                table.ConfirmCommand.Execute(null);

                // The event is written asynchronously, so its count is awaited before the event's
                // fields are compared.
                Assert.True(host.App.WaitFor(() => host.Run(CrossCalendars.Current.GetEventsAsync(calendar, start.Date, start.Date.AddDays(1))).Count == 1), host.App.Show());
                var added = Assert.Single(host.Run(CrossCalendars.Current.GetEventsAsync(calendar, start.Date, start.Date.AddDays(1))));
                Assert.Equal("Forklift Operator", added.Name);
                Assert.Equal(start, added.Start);
                Assert.Equal("Acme Storage", added.Location);
            }
        }
    }
}
