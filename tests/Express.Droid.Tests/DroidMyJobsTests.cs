using Google.Android.Material.Tabs;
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
                // the week's time card is read back from the cache with its days' events: the loading HUD closes
                Assert.True(host.App.WaitFor(() => host.App.Dialog == null), host.App.Show());
            }
        }
    }
}
