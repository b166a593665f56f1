using System.Linq;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Persistence;
using Xamarin.Essentials;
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

                var logs = await host.Resolve<IDatabaseLoggerService>().GetAllAppLogs();
                Assert.Contains(logs, l => l.Message == "Disk almost full" && l.Severity == "Warning");
                Assert.Contains(logs, l => l.Message == "Migration 5 executed");
            }
        }

        [Fact]
        public async Task WithoutNetworkTheLastFetchedJobComesFromTheCache()
        {
            using (var host = new ExpressTestHost(Seeds.JobsAndOffices))
            {
                var jobs = host.DataContext().JobsService;
                var live = await jobs.GetJobByIdAsync(1, CachedRequestMode.Live);
                Assert.Equal(ResponseType.Live, live.Type);

                EssentialsHost.NetworkOverride = NetworkAccess.None;
                var requestsBefore = host.Store.RequestLog.Count;
                var offline = await jobs.GetJobByIdAsync(1, CachedRequestMode.Auto);

                Assert.True(offline.Succeed);
                Assert.Equal(ResponseType.Cached, offline.Type);
                Assert.Equal("Forklift Operator", offline.Value.Title);
                Assert.Equal(requestsBefore, host.Store.RequestLog.Count);
            }
        }
    }
}
