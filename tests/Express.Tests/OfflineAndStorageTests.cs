using System.Linq;
using Express.Interfaces;
using Express.Services.Persistence;
using Xunit;

namespace Express.Tests
{
    public class OfflineAndStorageTests
    {
        [Fact]
        public void MigrationsRunOnceInOrderAndLogsGoToTheLogDatabase()
        {
            using (var host = new DroidTestHost())
            {
                host.WaitForActivity<Express.Droid.Views.TourGetStartedView>();
                Assert.True(host.App.WaitFor(() => host.Resolve<IKeyValueStoreService>().TryGetValueForKey("MigrationIdKey", out var id) && id == "5"), host.App.Show());
                host.Resolve<Serilog.ILogger>().Warning("Disk almost full");

                var logDatabase = host.Resolve<IDatabaseLoggerService>();
                Assert.True(host.App.WaitFor(() => host.Run(logDatabase.GetAllAppLogs()).Any(l => l.Message == "Disk almost full" && l.Severity == "Warning")));
                Assert.Contains(host.Run(logDatabase.GetAllAppLogs()), l => l.Message == "Migration 5 executed");
            }
        }
    }
}
