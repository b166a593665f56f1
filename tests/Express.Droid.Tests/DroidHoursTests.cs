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
                host.SignInToTabs();
                host.App.Find<TabLayout>("tab_bar_tabs").GetTabAt(2).Select();
                // the row of the my jobs list that asks for the time card
                host.TapWhenReady("unsubmitted_timesheet");

                host.TapWhenReady("submit_hours_submit");
                host.TapWhenReady("confirm_timesheet_acknowledge");
                host.TapWhenReady("confirm_timesheet_ok");

                var card = host.Server.Store.Accounts[Seeds.User].TimeCards[Seeds.JobKey];
                // submit hours closes on the server's answer: the server stamps the card before it marks the days
                Assert.True(host.App.WaitFor(() => host.App.Find("submit_hours_submit") == null), host.App.Show());
                Assert.NotNull(card["SubmittedAt"]);
                Assert.Equal(2, (int)card["Days"][0]["Status"]);
                Assert.Equal(4, (int)card["AttestationId"]);
            }
        }
    }
}
