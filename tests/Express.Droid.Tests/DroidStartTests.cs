using Express.Droid.Views;
using Xunit;

namespace Express.Tests
{
    /// <summary>The start of the Android app through the host stand-in: splash, setup, app start, first screen.</summary>
    public class DroidStartTests
    {
        [Fact]
        public void FirstStartShowsTheTourWithItsBoundTexts()
        {
            using (var host = new DroidTestHost(Seeds.Lookups))
            {
                host.WaitForActivity<TourGetStartedView>();
                var screen = host.App.Show();
                // the texts come from the view model through the layout's MvxBind attributes
                Assert.Contains("btnGetStarted Button \"Get started\"", screen);
                Assert.Contains("btnSignIn Button \"Sign in\"", screen);
            }
        }

        [Fact]
        public void AServerInMaintenanceShowsItsNoticeAtTheStart()
        {
            using (var host = new DroidTestHost(s => s.Maintenance = new Newtonsoft.Json.Linq.JObject
            {
                ["Maintenance"] = new Newtonsoft.Json.Linq.JObject { ["IsOn"] = true, ["Title"] = "Down for maintenance", ["Message"] = "Back at noon" }
            }))
            {
                host.WaitForActivity<MaintenanceScreenView>();
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("maintenance_body TextView \"Back at noon\"")), host.App.Show());
                Assert.Contains("maintenance_title TextView \"Down for maintenance\"", host.App.Show());
            }
        }
    }
}
