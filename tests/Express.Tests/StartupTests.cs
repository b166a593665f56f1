using System.Linq;
using System.Threading.Tasks;
using Express.ViewModels;
using Xunit;

namespace Express.Tests
{
    public class StartupTests
    {
        [Fact]
        public async Task FirstStartGoesFromTheSplashToTheTour()
        {
            using (var host = new ExpressTestHost())
            {
                await host.StartAsync();

                await host.WaitFor<TourGetStartedViewModel>();



                Assert.IsType<ExtraSplashScreenViewModel>(host.Presenter.History.First());
            }
        }
    }
}
