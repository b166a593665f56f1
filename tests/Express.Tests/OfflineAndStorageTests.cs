using System.Linq;
using System.Threading.Tasks;
using Express.Services.Persistence;
using Xunit;

namespace Express.Tests
{
    public class OfflineAndStorageTests
    {
        [Fact]
        public async Task MigrationsRunOnceInOrderAndLogsGoToTheLogDatabase()
        {
            using (var host = new ExpressTestHost())
            {
                Assert.Equal("5", host.KeyValueStore.Values["MigrationIdKey"]);
                Serilog.ILogger logger = host.Resolve<Serilog.ILogger>();
                logger.Warning("Disk almost full");

                var logDatabase = host.Resolve<IDatabaseLoggerService>();
                await ExpressTestHost.WaitUntil(() => logDatabase.GetAllAppLogs().Result.Any(l => l.Message == "Disk almost full" && l.Severity == "Warning"));
                Assert.Contains(await logDatabase.GetAllAppLogs(), l => l.Message == "Migration 5 executed");
            }
        }
    }
}
