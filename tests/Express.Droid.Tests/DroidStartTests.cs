/*
 * Starts the Android app from a seeded store and checks which first screen appears: the tour, the
 * server's welcome message before the tour, or the maintenance notice. Each test waits for the
 * expected activity type, then reads texts from the host's screen dump.
 */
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
        public void TheServersWelcomeMessageIsShownBeforeTheTour()
        {
            using (var host = new DroidTestHost(s =>
            {
                Seeds.Lookups(s);
                s.FeatureSettings[18] = true;
                // Settings 16 and 15 hold the title and the HTML body that the assertions below
                // expect.
                s.Settings[16] = "Welcome";
                s.Settings[15] = "<p>Hello</p>";
                s.Settings[17] = "1";
            }))
            {
                host.WaitForActivity<WelcomeMessageView>();
                Assert.Contains("welcome_title TextView \"Welcome\"", host.App.Show());
                // The body is checked as the WebView's loaded data, not as screen text.
                Assert.Equal("<p>Hello</p>", host.App.Find<Android.Webkit.WebView>("welcomeMessageWebView").Data);
                host.TapWhenReady("welcome_close");
                // Closing the welcome message must lead on to the tour.
                host.WaitForActivity<TourGetStartedView>();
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
                // The maintenance body is awaited separately, after the activity itself has
                // appeared.
                Assert.True(host.App.WaitFor(() => host.App.Show().Contains("maintenance_body TextView \"Back at noon\"")), host.App.Show());
                Assert.Contains("maintenance_title TextView \"Down for maintenance\"", host.App.Show());
            }
        }
    }
}
