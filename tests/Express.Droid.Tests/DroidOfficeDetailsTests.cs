using Xunit;

namespace Express.Tests
{
    public class DroidOfficeDetailsTests
    {
        [Fact]
        public void AnOfficeOfTheOfficeSearchOpensItsDetailsAndApplyingPastTheDailyLimitIsRefused()
        {
            using (var host = new DroidTestHost(s => { Seeds.ReadyToApply(s); Seeds.JobsAndOffices(s); s.MaxDailyOfficeApplications = 0; }))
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

                host.TapWhenReady("office_apply_button");
                Assert.True(host.App.WaitFor(() => host.App.Find("confirmButton")?.IsShown == true, 15000), host.App.Show());
                // the command also needs the loaded applications: tap until the limit shows, as a user would
                Assert.True(host.App.WaitFor(() =>
                {
                    if (host.App.Find("confirmButton") is Android.Views.View b && b.IsShown && b.Enabled && host.App.Dialog == null) host.App.Tap("confirmButton");
                    return host.App.WaitFor(() => host.App.Show().Contains("Limit reached"), 2000);
                }, 20000), host.App.Show());
                Assert.False(host.Server.Store.Accounts[Seeds.User].TrackedOffices.ContainsKey(101));
            }
        }
    }
}
