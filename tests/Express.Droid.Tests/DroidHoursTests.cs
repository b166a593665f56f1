using System.Linq;
using Express.ViewModels.MyJobs;
using Google.Android.Material.Tabs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Express.Tests
{
    /// <summary>My jobs → an unsubmitted time card → submit hours → the signed acknowledgement sends it to the office.</summary>
    public class DroidHoursTests
    {
        [Fact]
        public void AWeekIsSubmittedAfterTheAcknowledgement()
        {
            using (var host = new DroidTestHost(s => Seeds.WithTimeCard(s).MyJobs[0]["UnsubmittedTimesheets"] = new JArray(
                new JObject { ["Key"] = Seeds.JobKey, ["PeriodStart"] = Seeds.BeginningOfWeek, ["PeriodEnd"] = Seeds.BeginningOfWeek.AddDays(6) })))
            {
                var tabBar = host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                // the row of the my jobs list that asks for the time card (the list is the my jobs screen's)
                MyJobUnsubmittedTimesheetViewModel row = null;
                Assert.True(host.App.WaitFor(() => (row = tabBar.ViewModel.MyJobsViewModel.Items?.SelectMany(s => s.Items).OfType<MyJobUnsubmittedTimesheetViewModel>().FirstOrDefault()) != null), host.App.Show());
                row.SelectionCommand.Execute(null);

                host.TapWhenReady("submit_hours_submit");
                host.TapWhenReady("confirm_timesheet_acknowledge");
                host.TapWhenReady("confirm_timesheet_ok");

                var card = host.Server.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey];
                Assert.True(host.App.WaitFor(() => card["SubmittedAt"] != null), host.App.Show());
                Assert.Equal(2, (int)card["Days"][0]["Status"]);
            }
        }
    }
}
