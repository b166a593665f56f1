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
                System.Console.WriteLine(string.Join("\n", host.Presenter.History.Select(s => s.GetType().Name)));
                System.Console.WriteLine(string.Join("\n", host.Store.RequestLog));
                System.Console.WriteLine(string.Join("\n", host.Hud.Shown));
                Assert.IsType<ExtraSplashScreenViewModel>(host.Presenter.History.First());
            }
        }
    }
}
