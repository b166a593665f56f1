using System.Linq;
using System.Threading.Tasks;
using Express.ViewModels;
using Newtonsoft.Json.Linq;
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
                Assert.DoesNotContain(host.Presenter.History, v => v is TabBarViewModel);
            }
        }

        [Fact]
        public async Task AfterTheTourTheAppOpensOnTheTabBar()
        {
            using (var host = new ExpressTestHost())
            {
                host.KeyValueStore.SetValueForKey("TourComplete", "true");
                await host.StartAsync();

                await host.WaitFor<TabBarViewModel>();
                Assert.DoesNotContain(host.Presenter.History, v => v is TourGetStartedViewModel);
            }
        }

        [Fact]
        public async Task DuringMaintenanceTheMaintenanceScreenIsShownInstead()
        {
            using (var host = new ExpressTestHost(s => s.Maintenance = new JObject
            {
                ["IsMaintenanceOn"] = true,
                ["Title"] = "Scheduled maintenance",
                ["Message"] = "We are back at noon.",
                ["Maintenance"] = new JObject { ["IsOn"] = true, ["Title"] = "Scheduled maintenance", ["Message"] = "We are back at noon." },
                ["PreMaintenance"] = new JObject { ["IsOn"] = false }
            }))
            {
                await host.StartAsync();

                await host.WaitFor<MaintenanceScreenViewModel>();
                Assert.DoesNotContain(host.Presenter.History, v => v is TourGetStartedViewModel);
            }
        }

        [Fact]
        public async Task ATooOldAppIsAskedToUpdate()
        {
            using (var host = new ExpressTestHost(s => { s.MinimalVersion = "2.0"; s.CurrentVersion = "2.1"; }))
            {
                await host.StartAsync();

                await ExpressTestHost.WaitUntil(() => host.Hud.Shown.Any(d => d.Title == "New version available"));
                Assert.Contains(host.Store.RequestLog, r => r.StartsWith("GET api/appversion?parameters.CurrentAppVersion=1.0"));
            }
        }
    }
}
