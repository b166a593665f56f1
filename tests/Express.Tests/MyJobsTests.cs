using System;
using System.Linq;
using System.Threading.Tasks;
using Express.DtoModels;
using Express.ViewModels.MyJobs;
using MvvmCross.Navigation;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Xunit;

namespace Express.Tests
{
    public class MyJobsTests
    {
        [Fact]
        public async Task MyJobsListsTheAssignmentAndTheInterview()
        {
            using (var host = new ExpressTestHost(s => Seeds.WithJob(s)))
            {
                await host.SignInAsync();
                var myJobs = host.LoadAndShow<MyJobsViewModel>();

                await host.Within(myJobs.FetchJobs(true));

                var items = myJobs.Items.SelectMany(s => s.Items).ToList();
                Assert.Contains(items.OfType<MyJobSummaryViewModel>(), j => j.Title == "Forklift Operator (Day)" && j.CompanyName == "Acme Storage");
                Assert.Contains(items.OfType<MyJobInterviewViewModel>(), i => i.CompanyName == "Acme Storage");
            }
        }

        [Fact]
        public async Task AShiftIsAddedToTheChosenDeviceCalendar()
        {
            using (var host = new ExpressTestHost(s => Seeds.WithJob(s)))
            {
                var calendar = new Calendar { Name = "Work " + Guid.NewGuid().ToString("N"), CanEditEvents = true };
                await CrossCalendars.Current.AddOrUpdateCalendarAsync(calendar);
                var start = DateTime.Today.AddDays(1).AddHours(8);
                var shift = new CalendarEventDto { Name = "Forklift Operator", Start = start, End = start.AddHours(8), Description = "Forklift Operator", Location = "Acme Storage" };

                _ = host.Resolve<IMvxNavigationService>().Navigate<CalendarTableViewModel, object>(new CalendarTableViewModel.CalendarTableViewParameters
                {
                    CalendarEvent = shift,
                    CalendarEventWeek = new[] { shift },
                    Calendars = await CrossCalendars.Current.GetCalendarsAsync(),
                    CalendarId = calendar.ExternalID
                });
                var table = await host.WaitFor<CalendarTableViewModel>();
                table.TodayCommand.Execute(null);
                table.ConfirmCommand.Execute(null);

                await ExpressTestHost.WaitUntil(() => !host.Presenter.Shown.Contains(table));
                var events = await CrossCalendars.Current.GetEventsAsync(calendar, start.Date, start.Date.AddDays(1));
                var added = Assert.Single(events);
                Assert.Equal("Forklift Operator", added.Name);
                Assert.Equal(start, added.Start);
                Assert.Equal("Acme Storage", added.Location);
            }
        }
    }
}
