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
                System.IO.File.WriteAllText("/tmp/ed_screen.txt", screen + "\n----\n" + host.Errors);
                Assert.Contains("btnGetStarted Button", screen);
                Assert.Contains("btnSignIn Button", screen);
            }
        }
    }
}
