using Xunit;

namespace Express.Tests
{
    public class DroidOfficeDetailsTests
    {
        [Fact]
        public void AnOfficeOfTheOfficeSearchOpensItsDetails()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); }))
            {
                var list = DroidJobDetailsTests.SearchForklift(host);
                // the job search has finished (refine is enabled again) before the mode changes
                host.App.WaitFor(() => host.App.Find("refine_button").Enabled);
                host.TapWhenReady("search_mode_image_view");
                host.TapWhenReady("search_mode_offices_button");
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("Springfield North"), 15000), host.App.Show());
                list.GetChildAt(0).PerformClick();
                list.GetChildAt(0).PerformClick();
                Assert.True(host.App.WaitFor(() => host.App.Find("office_name")?.IsShown == true), host.App.Show());
                Assert.Contains("office_name TextView \"Springfield North\"", host.App.Show());
            }
        }
    }
}
