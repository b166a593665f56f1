/*
 * Checks device-side storage. Startup migrations must record the last migration id in the
 * key-value store and write to the log database. Recent job searches must keep a current-location
 * flag. An Auto read must fall back to the device cache when Xamarin.Essentials reports no
 * network.
 */
using System.Linq;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.Models;
using Express.Services.Data.Impl.Rest;
using Express.Services.Persistence;
using Xamarin.Essentials;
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
                // The key-value store holds the id of the last migration run, as a string. Waiting
                // for it makes sure migrations finished before the logs are read.
                Assert.True(host.App.WaitFor(() => host.Resolve<IKeyValueStoreService>().TryGetValueForKey("MigrationIdKey", out var id) && id == "5"), host.App.Show());
                host.Resolve<Serilog.ILogger>().Warning("Disk almost full");

                var logDatabase = host.Resolve<IDatabaseLoggerService>();
                // A Serilog warning must land in the app log database with its message and its
                // level name.
                Assert.True(host.App.WaitFor(() => host.Run(logDatabase.GetAllAppLogs()).Any(l => l.Message == "Disk almost full" && l.Severity == "Warning")));
                Assert.Contains(host.Run(logDatabase.GetAllAppLogs()), l => l.Message == "Migration 5 executed");
            }
        }

        [Fact]
        public void ASearchByCurrentLocationIsRememberedWithItsKeywords()
        {
            using (var host = new DroidTestHost(s => Seeds.Account(s)))
            {
                var jobs = host.SignIn().JobsService;
                var here = new Express.Models.Location { IsCurrentLocation = true, Latitude = 35.5, Longitude = -97.5 };
                host.Run(jobs.SaveJobSearchCriteria(new JobSearchCriteria(new[] { new Keyword { Value = "Forklift" } }, here)));

                var recent = Assert.Single(host.Run(jobs.GetRecentJobSearchCriterias()));
                // The current-location flag and the single keyword must both survive the save and
                // read back.
                Assert.True(recent.Location.IsCurrentLocation);
                Assert.Equal("Forklift", Assert.Single(recent.Keywords).Value);
            }
        }

        [Fact]
        public void OfflineAnAutoReadGivesWhatTheDeviceHasStored()
        {
            using (var host = new DroidTestHost(s => Seeds.WithJob(s)))
            {
                var jobs = host.SignIn().MyJobsService;
                // A live read first fills the device cache with the one seeded active job.
                Assert.Single(host.Run(jobs.GetMyJobs(MyJobType.Active, CachedRequestMode.Live)).Value);

                // The static network override is shared by every host, so it is restored in
                // finally even when an assertion fails.
                EssentialsHost.NetworkOverride = NetworkAccess.None;
                try
                {
                    var offline = host.Run(jobs.GetMyJobs(MyJobType.Active, CachedRequestMode.Auto));
                    Assert.Equal(ResponseType.Cached, offline.Type);
                    // With no network, the Auto read returns the cached value marked Cached,
                    // together with an error carrying code 418.
                    Assert.Equal("418", offline.Error?.ErrorMessage?.Code);
                    Assert.Equal(Seeds.JobKey, Assert.Single(offline.Value).Key);
                }
                finally
                {
                    EssentialsHost.NetworkOverride = NetworkAccess.Internet;
                }
            }
        }
    }
}
