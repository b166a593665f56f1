/*
 * Migration 5 dates two cached tracked-office queries, Applied and Saved, to yesterday in the
 * cache validation service. Each GetTrackedOfficesQuery is built only to obtain its
 * CachedRequestKey, and UpdateEntry then stores the new date for that key.
 */
using System;
using System.Threading.Tasks;
using Express.CustomAttributes;
using Express.Helpers;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedOffices;
using Express.Services.Data;
using Express.Services.Data.Impl.Queries;
using MvvmCross;

namespace Express.Migrations
{
    [Migration(5)]
    public class OfficeAppliedAtCacheCleanUpMigration : BaseMigration
    {
        public override async Task ExecuteMigrationAsync()
        {
            // The work itself is synchronous; Task.Run moves it off the caller's thread and gives
            // back a task that can be awaited.
            await Task.Run(() =>
            {
                var cacheValidationService = Mvx.IoCProvider.Resolve<ICacheValidationService>();

                var getTrackedOfficesQueryApplied = new GetTrackedOfficesQuery(
                    new TrackedOfficesFilterParams
                    {
                        Status = TrackedOfficeStatus.Applied
                    }, cacheValidationService);

                // Yesterday is computed from the current UTC time, so the entry is dated one day
                // before now in UTC.
                cacheValidationService.UpdateEntry(getTrackedOfficesQueryApplied.CachedRequestKey, TimeHelpers.Yesterday(DateTime.UtcNow));


                var getTrackedOfficesQueryTracked = new GetTrackedOfficesQuery(
                    new TrackedOfficesFilterParams
                    {
                        Status = TrackedOfficeStatus.Saved
                    }, cacheValidationService);

                cacheValidationService.UpdateEntry(getTrackedOfficesQueryTracked.CachedRequestKey, TimeHelpers.Yesterday(DateTime.UtcNow));
            }).ConfigureAwait(false);
        }
    }
}
