using System;
using System.Linq;
using MvvmCross.Platforms.Android.Binding.Views;
using Xunit;

namespace Express.Tests
{
    /// <summary>My jobs → the job's schedule → edit hours: a clock-out moved in the time picker is saved to the time card; submit hours shows the new total.</summary>
    public class DroidEditHoursTests
    {
        [Fact]
        public void AMovedClockOutIsSavedToTheTimeCard()
        {
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s)))
            {
                DroidMyJobsTests.OpenTheAssignmentsSchedule(host);
                host.TapWhenReady("schedule_edit_hours");
                Assert.True(host.App.WaitFor(() => host.App.Find("edit_hours_clock_time")?.IsShown == true, 15000), host.App.Show());
                // the clock time is a labelled field whose touch opens the picker
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("EditText \"04:30 PM\"")), host.App.Show());
                host.App.Tap("04:30 PM");
                host.App.Type("edit_hours_picker", "17:15");
                host.TapWhenReady("edit_hours_picker_done");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("\"05:15 PM\"")), host.App.Show());
                host.TapWhenReady("save_btn");

                // the saved card replaces the stored one
                Assert.True(host.WaitForServer(() => host.Server.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey]["Days"][0]["Events"].Any(e => (int)e["EventType"] == 1
                    && e.Value<DateTime>("EndTime") == Seeds.BeginningOfWeek.AddHours(17).AddMinutes(15)), 15000), host.App.Show());

                // submit hours shows the week's new total (8:00-17:15 less the 30 minutes' break) and closes its HUD
                host.TapWhenReady("schedule_submit_timesheet");
                Assert.True(host.App.WaitFor(() => host.App.Find("submit_hours_total")?.IsShown == true && host.App.Dialog == null, 15000), host.App.Show());
                Assert.Equal("8.75", host.App.Find<Android.Widget.TextView>("submit_hours_total").Text);
            }
        }
    }
}
