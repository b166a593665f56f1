/*
 * Serves as the app's local SQLite store behind IDatabaseService. It caches server responses such
 * as job and office searches, profile sections, assigned jobs, time cards, pay checks,
 * notifications, settings and interviews, and it records local changes. Each operation gets its
 * connection from the database initializer. Replace and merge operations, such as the search, time
 * card and notification updates, run inside RunInTransactionAsync, where synchronous
 * SQLiteNetExtensions calls load, delete and insert whole object graphs. Job and office flags are
 * bits in an integer status column, set with OR and cleared with AND NOT. Rows implementing
 * ISynchronized carry NeedSync, which the synchronization methods read, reset or purge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Models;
using Express.Models.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.MobileApi.Dto.Parameters.Notification.Enums;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.Services.Persistence;
using Express.Services.Persistence.Impl.Models;
using Express.Services.Persistence.Impl.Models.ApplicationProfile;
using Express.Core.Services.Persistence.Models.Jobs;
using Express.Core.Services.Persistence.Models.Lookup;
using Express.Core.Services.Persistence.Models.Notifications;
using Express.Core.Services.Persistence.Models.Profile;
using Express.Core.Services.Persistence.Models.Jobs.Params;
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.Services.Persistence.Impl.Helpers;
using Express.Services.Persistence.Impl.Models.MyJobs;
using Express.Services.Persistence.Impl.Models.Office;
using Express.Services.Persistence.Impl.Models.Profile;
using Express.Services.Persistence.Impl.Models.Settings;
using Express.Services.Persistence.Impl.Models.TimeCard;
using Express.Services.Persistence.Impl.Models.Criterias;
using Serilog;
using SQLite;
using SQLiteNetExtensions.Extensions;
using SQLiteNetExtensionsAsync.Extensions;
using Express.Core.Services.Persistence.Models;

namespace Express.Services
{
    /// <summary>
    /// The class holds no data of its own beyond its two dependencies; all state lives in the
    /// database. Inside RunInTransactionAsync the lambda receives a synchronous SQLiteConnection,
    /// so the SQLiteNetExtensions calls there use the non-async variants.
    /// </summary>
    public class SQLiteDatabaseService : IDatabaseService
    {
        /// <summary>
        /// Source of every connection; this class never opens the database itself.
        /// </summary>
        private readonly IDatabaseInitializer _databaseInitializer;
        /// <summary>
        /// Protected so subclasses can log. Here it only receives messages from the catch blocks of
        /// the update methods, which log the exception and do not rethrow it.
        /// </summary>
        protected readonly ILogger _logger;

        public SQLiteDatabaseService(IDatabaseInitializer databaseInitializer, ILogger logger)
        {
            _databaseInitializer = databaseInitializer;
            _logger = logger;
        }

        /// <summary>
        /// Each operation awaits this before touching a table, so
        /// GetConnectionToInitializedDataBase runs ahead of every query. Callers chain it as await
        /// (await GetConnection()).Call(...).
        /// </summary>
        private async Task<SQLiteAsyncConnection> GetConnection()
        {
            return await _databaseInitializer.GetConnectionToInitializedDataBase();
        }

        #region Generic

        /// <summary>
        /// Delegates wiping to the initializer rather than deleting table by table here.
        /// </summary>
        public async Task ClearAllData()
        {
            await _databaseInitializer.ClearAllData();
        }

        #endregion Generic

        #region User Info

        /// <summary>
        /// Removes every UserInfo row in a transaction and returns the count DeleteAll reports. The
        /// count is captured in a local because the lambda cannot return a value. This
        /// DeleteAll&lt;T&gt; clears the table without cascading to children.
        /// </summary>
        public async Task<int> DeleteUserInfo()
        {
            var deleted = 0;
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                deleted = connection.DeleteAll<UserInfo>();
            });
            return deleted;
        }

        /// <summary>
        /// UserInfo is treated as a single-row table: every row is loaded with its whole child
        /// graph and the first is returned, or null when the table is empty.
        /// </summary>
        public async Task<UserInfo> GetUserInfo()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<UserInfo>(recursive: true);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Inserts or replaces the user by primary key together with its related children.
        /// </summary>
        public async Task UpdateUserInfo(UserInfo user)
        {
            await (await GetConnection()).InsertOrReplaceWithChildrenAsync(user);
        }

        /// <summary>
        /// Maps the stored row back to the DTO; returns null when no language was ever saved.
        /// </summary>
        public async Task<UserPrimaryLanguage> GetUserPrimaryLanguage()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteUserPrimaryLanguage>(recursive: true);
            var userPrimaryLanguage = query.FirstOrDefault();
            return userPrimaryLanguage != null ? new UserPrimaryLanguage(userPrimaryLanguage.PrimaryLanguage) : null;
        }

        public async Task SaveUserPrimaryLanguage(UserPrimaryLanguage language)
        {
            // With the fixed Id of 1, every save targets the same row, and GetUserPrimaryLanguage
            // reads the first row back.
            await (await GetConnection()).InsertOrReplaceAsync(new SQLiteUserPrimaryLanguage { Id = 1, PrimaryLanguage = language.PrimaryLanguage });
        }

        #endregion User Info

        #region Find Jobs

        /// <summary>
        /// Replaces the cached job search result while keeping local job flags. Tracked and saved
        /// jobs are read first, then the old response and its children are deleted. Those jobs are
        /// then written back so they outlive the old search. Jobs that also appear in the new
        /// response are removed and re-created from the new data, and their stored status bits are
        /// OR'd onto the new rows. Example: a stored job 7 with Saved set, when job 7 is in the new
        /// response, ends up as the server's version of job 7 with Saved still set.
        /// </summary>
        public async Task UpdateJobsSearchResponse(IFindJobsResponse response)
        {
            var c = await GetConnection();
            var jobsResponse = new SQLiteFindJobsResponse(response);

            await c.RunInTransactionAsync(connection =>
            {
                // A job matches if either the Tracked or the Saved bit is set. Each bit is tested
                // with a mask, so other flags in the same column do not affect the match.
                var existingJobs = connection
                    .GetAllWithChildren<SQLiteJobResponse>(j => (j.SQLiteJobStatus & (int)TrackedJobStatus.Tracked) == (int)TrackedJobStatus.Tracked ||
                                                                (j.SQLiteJobStatus & (int)TrackedJobStatus.Saved) == (int)TrackedJobStatus.Saved, recursive: true);

                var existingResponse = connection.GetAllWithChildren<SQLiteFindJobsResponse>(recursive: true);
                
                // The recursive delete can take job rows with the response, which is why the
                // tracked and saved jobs had to be loaded beforehand.
                connection.DeleteAll(existingResponse, recursive: true);

                // Puts the tracked and saved jobs back, with their children, after the response
                // delete.
                connection.InsertOrReplaceAllWithChildren(existingJobs, recursive: true);

                // Persist status before removing jobs. This status exists only in Sqlite database.
                var jobsIntersect = connection
                    .GetAllWithChildren<SQLiteJobResponse>(recursive: true)
                    .Intersect(response.Jobs, new JobResponseComparator())
                    .ToList();

                // JobResponseComparator decides which stored jobs count as the same as an incoming
                // job. Those stored copies are deleted so only the new version remains, but the
                // objects stay in jobsIntersect to supply their status afterwards.
                connection.DeleteAll(jobsIntersect, recursive: true);
                // The new response is written inside the same transaction, so a failure at
                // any step leaves the previous search result, tracked jobs and saved jobs as they
                // were.
                connection.InsertOrReplaceWithChildren(jobsResponse, recursive: true);

                // Runs after the insert, so the lookup by Id finds the rows just written from the
                // new response. OR-ing keeps any bit that was set on either side.
                foreach (var storedJob in jobsIntersect.OfType<SQLiteJobResponse>())
                {
                    var newJobs = connection.GetAllWithChildren<SQLiteJobResponse>(j => j.Id == storedJob.Id);
                    foreach (var newJob in newJobs)
                    {
                        newJob.SQLiteJobStatus |= storedJob.SQLiteJobStatus;
                    }
                    // UpdateAll writes the merged status columns of these rows without touching
                    // their children.
                    connection.UpdateAll(newJobs);
                }
            });
        }

        /// <summary>
        /// Returns the single cached search response with its jobs, or null if no search has been
        /// stored.
        /// </summary>
        public async Task<IFindJobsResponse> GetJobsSearchResponse()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteFindJobsResponse>(recursive: true);
            return query.FirstOrDefault();
        }

        #endregion Find Jobs

        #region Job

        /// <summary>
        /// Returns the first stored job with this Id, loaded with its children, or null.
        /// </summary>
        public async Task<IJobResponse> GetJobById(int jobId)
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteJobResponse>(v => v.Id == jobId, recursive: true);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Replaces one job's row with fresh data while keeping two values from the stored copy:
        /// the link to its search response and its Score. A job not yet stored is inserted with
        /// JobsSearchResponseId 0 and the Score from the incoming data. Failures are logged and not
        /// rethrown; the transaction is rolled back, so the stored job stays as it was.
        /// </summary>
        public async Task UpdateJobById(IJobResponse data)
        {
            try
            {
                await (await GetConnection()).RunInTransactionAsync(connection =>
                {
                    var query = connection
                        .GetAllWithChildren<SQLiteJobResponse>(v => v.Id == data.Id, recursive: true);

                    var persisted = query.FirstOrDefault();

                    var model = new SQLiteJobResponse(data)
                    {
                        JobsSearchResponseId = persisted?.JobsSearchResponseId ?? 0
                    };
                    // Score comes from the stored row when there is one; otherwise the incoming
                    // value is kept.
                    model.Score = persisted?.Score ?? model.Score;

                    if (persisted != null)
                    {
                        // The old job is deleted and a new one inserted, rather than updated, so
                        // the old job's children are removed and rebuilt from the new data.
                        connection.Delete(persisted, recursive: true);
                    }

                    connection.InsertWithChildren(model, recursive: true);
                });
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on SqlLite Data update - " + e.Message);
            }
        }

        #endregion Job

        #region Find Offices

        /// <summary>
        /// Returns the single cached office search response with its children, or null.
        /// </summary>
        public async Task<IFindOfficeResponse> GetOfficesSearchResponse()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteFindOfficeResponse>(recursive: true);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Drops every stored office search response with its children and stores the new one in
        /// the same transaction. Errors are logged and not rethrown.
        /// </summary>
        public async Task UpdateOfficesSearchResponse(IFindOfficeResponse response)
        {
            try
            {
                await (await GetConnection()).RunInTransactionAsync(connection =>
                {
                    var existingResponses = connection.GetAllWithChildren<SQLiteFindOfficeResponse>(recursive: true);
                    connection.DeleteAll(existingResponses, recursive: true);

                    var insert = new SQLiteFindOfficeResponse(response);
                    connection.InsertOrReplaceWithChildren(insert, recursive: true);
                });
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on SqlLite Data update - " + e.Message);
            }
        }

        #endregion Find Offices

        #region Location

        /// <summary>
        /// Stores the chosen search location. An equal stored location is updated in place, keeping
        /// its Id, only when no job search criteria points at it. Otherwise a new row is inserted,
        /// so a location that a saved criteria references never changes under it. Example: location
        /// A stored with Id 4 and unused is overwritten at Id 4; if some criteria has LocationId 4,
        /// A is stored again as a new row.
        /// </summary>
        public async Task SaveSelectedLocation(Location location)
        {
            try
            {
                await (await GetConnection()).RunInTransactionAsync(connection =>
                {
                    // Finds stored locations that Location.Equals treats as the same as the
                    // incoming one; only the first is used.
                    var locations = connection.GetAllWithChildren<Location>(l => l.Equals(location), recursive: true);
                    var existingLocation = locations.FirstOrDefault();
                    var criterias = connection.GetAllWithChildren<SQLiteJobSearchCriteria>();

                    // False both when no equal location exists and when a criteria references it;
                    // both cases lead to an insert.
                    var updateLocationTable = existingLocation != null && criterias.All(x => x.LocationId != existingLocation.Id);

                    if (updateLocationTable)
                    {
                        // Copying the Id lets Update target the existing row.
                        location.Id = existingLocation.Id;
                        connection.Update(location);
                    }
                    else
                    {
                        connection.Insert(location);
                    }
                });
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on SqlLite Data update - " + e.Message);
            }
        }

        /// <summary>
        /// The location with the newest Timestamp counts as the selected one; null when none is
        /// stored.
        /// </summary>
        public async Task<Location> GetSelectedLocation()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<Location>(recursive: true);
            return query.OrderByDescending(l => l.Timestamp).FirstOrDefault();
        }

        /// <summary>
        /// Rows are grouped by Address, and the first row of each group stands for that address.
        /// Addresses for which IsNullOrEmpty holds are then dropped. The rest are sorted by that
        /// row's Timestamp, newest first, and cut to count.
        /// </summary>
        public async Task<IEnumerable<Location>> GetRecentSearchLocations(int count)
        {
            var query = (await (await GetConnection()).GetAllWithChildrenAsync<Location>(recursive: true)).GroupBy(l => l.Address)
                .Select(g => g.First()).Where(l => !l.Address.IsNullOrEmpty());
            return query.OrderByDescending(l => l.Timestamp).Take(count);
        }

        /// <summary>
        /// Trims the location history to the newest keep entries among locations that are not the
        /// current location and are not used by any job search criteria. Current-location rows and
        /// criteria locations are never deleted here. Example: with keep 3 and seven eligible
        /// locations, the four oldest are deleted; keep 0 deletes all seven.
        /// </summary>
        public async Task DeleteRecentSearchLocations(int keep)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var allSearchedLocations = connection.GetAllWithChildren<Location>(l => !l.IsCurrentLocation)
                    .OrderByDescending(l => l.Timestamp);

                // Locations which are currently used in job search criterias should NOT be deleted from database.
                var currentlyUsedSearchLocations = connection.GetAllWithChildren<SQLiteJobSearchCriteria>().Select(x => x.Location);

                // Except compares locations with their own equality. Because the sequence is
                // newest first, Skip(keep) leaves the newest entries out of the delete list.
                var searchLocationsToDelete = allSearchedLocations.Except(currentlyUsedSearchLocations).Skip(keep);

                connection.DeleteAll(searchLocationsToDelete, recursive: true);
            });
        }

        #endregion Location

        #region Keywords

        /// <summary>
        /// Reads every keyword row, including keywords attached to search criteria. It keeps one
        /// row per Value and returns up to count of them, newest Timestamp first.
        /// </summary>
        public async Task<IEnumerable<IKeyword>> GetRecentKeywords(int count)
        {
            var asyncConnection = await GetConnection();
            var allKeywords = await asyncConnection.Table<SQLiteKeyword>().ToListAsync();

            var distinct = allKeywords.GroupBy(k => k.Value).Select(g => g.First());
            return distinct.OrderByDescending(k => k.Timestamp).Take(count);
        }

        /// <summary>
        /// Records a keyword in the standalone history, meaning rows with JobSearchCriteriaId 0. If
        /// the same Value is already there, the stored row is overwritten under its Id instead of
        /// adding a duplicate; otherwise a new row is inserted. Errors are logged and not rethrown.
        /// </summary>
        public async Task SaveKeyword(IKeyword keyword)
        {
            try
            {
                SQLiteKeyword model = new SQLiteKeyword(keyword);

                await (await GetConnection()).RunInTransactionAsync((SQLiteConnection connection) =>
                {
                    var existingKeyword = connection.GetAllWithChildren<SQLiteKeyword>(k => k.Value == model.Value && k.JobSearchCriteriaId == 0)
                        .FirstOrDefault();
                    // A stored match with an Id of 0 or less is treated as no match, so a new row
                    // is inserted.
                    if (existingKeyword != null && existingKeyword.Id > 0)
                    {
                        model.Id = existingKeyword.Id;
                        connection.Update(model);
                    }
                    else
                    {
                        connection.Insert(model);
                    }
                });
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on SqlLite Data update - " + e.Message);
            }
        }

        /// <summary>
        /// Keeps only the keep newest standalone keywords. Keywords owned by a search criteria fall
        /// outside the query and are left alone. A keep of 0 deletes every standalone keyword.
        /// </summary>
        public async Task DeleteRecentKeywords(int keep)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var allKeywords = connection.GetAllWithChildren<SQLiteKeyword>(k => k.JobSearchCriteriaId == 0, recursive: true);
                var keywordsToDelete = allKeywords.OrderByDescending(k => k.Timestamp).Skip(keep);

                connection.DeleteAll(keywordsToDelete, recursive: true);
            });
        }

        #endregion Keywords

        #region Job Search Criteria

        /// <summary>
        /// Returns criteria with their direct children, newest first; a null count returns all of
        /// them.
        /// </summary>
        public async Task<IEnumerable<IJobSearchCriteria>> GetRecentJobSearchCriterias(int? count = null)
        {
            var sqliteConnection = await GetConnection();

            var allCriterias = await sqliteConnection.GetAllWithChildrenAsync<SQLiteJobSearchCriteria>();

            if (count != null)
            {
                return allCriterias.OrderByDescending(c => c.Timestamp).Take(count.Value);
            }

            return allCriterias.OrderByDescending(c => c.Timestamp);
        }

        /// <summary>
        /// Reports whether the newest job search criteria uses the current location. The raw SQL
        /// joins each criteria to its Location and sorts by criteria Timestamp, so the first row
        /// belongs to the newest criteria. Its columns are mapped onto a Location, and
        /// IsCurrentLocation is read from that object. With no criteria stored, the answer is
        /// false.
        /// </summary>
        public async Task<bool> UsesCurrentLocationAsync()
        {
            var sql =
                @"SELECT * FROM SQLiteJobSearchCriteria c LEFT JOIN Location l ON c.LocationId = l.Id ORDER BY c.Timestamp DESC";

            var query = await (await GetConnection()).QueryAsync<Location>(sql);

            if (!query.Any())
            {
                return false;
            }

            var latestLocation = query.First();
            return latestLocation.IsCurrentLocation;
        }

        /// <summary>
        /// Saves a job search criteria without duplicating an identical search. Criteria using the
        /// current location go to a separate path that reuses one stored row. Otherwise, an
        /// existing criteria with the same SearchMode, an equal Location and the same keywords in
        /// the same order only gets its Timestamp refreshed, moving it to the top of the recent
        /// list. A new combination is inserted with its children. Errors are logged and not
        /// rethrown.
        /// </summary>
        public async Task SaveJobSearchCriteria(IJobSearchCriteria criteria)
        {
            try
            {
                var sqliteConnection = await GetConnection();
                var model = new SQLiteJobSearchCriteria(criteria);

                // The == true comparison sends criteria without a location, or with a non-current
                // one, down the regular path.
                if (model.Location?.IsCurrentLocation == true)
                {
                    await SaveCurrentLocationJobSearchCriteria(model, sqliteConnection);
                    return;
                }

                // SequenceEqual is order-sensitive: keywords [a, b] and [b, a] do not match, so
                // those two searches are stored as separate criteria.
                Func<SQLiteJobSearchCriteria, bool> equalCriteriaPredicate = c =>
                {
                    var equalLocations = c.Location.Equals(model.Location);
                    var equalKeywords = c.SQLiteKeywords.SequenceEqual(model.SQLiteKeywords);

                    return c.SearchMode == model.SearchMode && equalLocations && equalKeywords;
                };

                await sqliteConnection.RunInTransactionAsync(connection =>
                {
                    var allCriterias = connection.GetAllWithChildren<SQLiteJobSearchCriteria>();
                    var equalCriterias = allCriterias.FirstOrDefault(equalCriteriaPredicate);

                    // If another equal criteria exists update its timestamp
                    if (equalCriterias != null)
                    {
                        // Only the timestamp changes; the incoming model is discarded in this
                        // branch.
                        equalCriterias.Timestamp = DateTime.UtcNow;
                        connection.UpdateWithChildren(equalCriterias);
                    }
                    else
                    {
                        connection.InsertWithChildren(model, recursive: true);
                    }
                });
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on SqlLite Data update - " + e.Message);
            }
        }

        /// <summary>
        /// Finds the stored criteria whose location is the current location. It either inserts the
        /// new criteria with its location and keywords, or overwrites that stored criteria in
        /// place. It reuses the connection its caller already obtained and has its own catch, so
        /// its errors are logged here and the caller does not see them.
        /// </summary>
        private async Task SaveCurrentLocationJobSearchCriteria(SQLiteJobSearchCriteria model, SQLiteAsyncConnection sQLiteAsyncConnection)
        {
            try
            {
                await sQLiteAsyncConnection.RunInTransactionAsync(connection =>
                {
                    var allCriterias = connection.GetAllWithChildren<SQLiteJobSearchCriteria>();

                    // Only the first criteria with a current location is reused.
                    var existingCriteria = allCriterias.FirstOrDefault(x => x.Location.IsCurrentLocation);

                    if (existingCriteria == null)
                    {
                        InsertCriteriaAndLocation(model, connection);
                    }
                    else
                    {
                        UpdateCriteriaAndLocation(model, existingCriteria, connection);
                    }
                });
            }
            catch (Exception e)
            {
                _logger.Error("An error occured on SqlLite Data update - " + e.Message);
            }
        }

        /// <summary>
        /// Turns the new criteria into an overwrite of the old one. The old criteria and location
        /// Ids are copied onto the new objects first, so the Update calls hit the existing rows
        /// instead of adding rows. Keywords are replaced before the criteria is updated, so
        /// UpdateWithChildren links the freshly inserted keyword rows.
        /// </summary>
        private void UpdateCriteriaAndLocation(SQLiteJobSearchCriteria newCriteria, SQLiteJobSearchCriteria oldCriteria, SQLiteConnection connection)
        {
            newCriteria.Location.Id = oldCriteria.Location.Id;
            newCriteria.Id = oldCriteria.Id;

            InsertOrUpdateKeywordsForCurrentLocation(newCriteria.SQLiteKeywords, oldCriteria.SQLiteKeywords, connection);

            connection.Update(newCriteria.Location);
            connection.UpdateWithChildren(newCriteria);
        }

        /// <summary>
        /// The old criteria's keyword rows are deleted, not updated, and the new ones are inserted.
        /// With an empty new list the criteria ends up with no keywords.
        /// </summary>
        private void InsertOrUpdateKeywordsForCurrentLocation(List<SQLiteKeyword> newKeywords, List<SQLiteKeyword> oldKeywords, SQLiteConnection connection)
        {
            connection.DeleteAll(oldKeywords, recursive: false);
            if (!newKeywords.Any()) return;

            connection.InsertAll(newKeywords);
        }

        /// <summary>
        /// Order matters. The criteria and location are inserted first so their keys are set, and
        /// the keywords go in next. UpdateWithChildren runs last to write the relationship keys
        /// that tie them together.
        /// </summary>
        private void InsertCriteriaAndLocation(SQLiteJobSearchCriteria newCriteria, SQLiteConnection connection)
        {
            connection.Insert(newCriteria);
            connection.Insert(newCriteria.Location);
            connection.InsertAll(newCriteria.SQLiteKeywords);
            connection.UpdateWithChildren(newCriteria);
        }

        /// <summary>
        /// Keeps the keep newest criteria and deletes the rest recursively. A null, zero or
        /// negative keep leaves nothing to keep, so every criteria is deleted. Example: with five
        /// criteria and keep 2, the three oldest are removed; with keep 5 or more, nothing is
        /// deleted.
        /// </summary>
        public async Task DeleteRecentJobSearchCriterias(int? keep = null)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var allCriterias = connection.GetAllWithChildren<SQLiteJobSearchCriteria>(recursive: false);

                var sortedCriterias = allCriterias.OrderByDescending(c => c.Timestamp);

                var criteriasToKeep = new List<SQLiteJobSearchCriteria>();
                if (keep != null)
                {
                    criteriasToKeep = sortedCriterias.Take(keep.Value).ToList();
                }

                if (!criteriasToKeep.Any())
                {
                    connection.DeleteAll(sortedCriterias, recursive: true);
                    return;
                }

                // Skips the delete when every criteria fits within keep.
                if (sortedCriterias.Count() > criteriasToKeep.Count())
                {
                    // The kept objects come from the same loaded list, so Contains finds them.
                    var criteriasToRemove = sortedCriterias.Where(c => !criteriasToKeep.Contains(c)).ToList();
                    connection.DeleteAll(criteriasToRemove, recursive: true);
                }
            });
        }

        #endregion Job Search Criteria

        #region Tracked / Applied Jobs

        /// <summary>
        /// Makes the given list the set of jobs carrying this status bit. First the bit is cleared
        /// on every stored job that has it. Then each incoming job is converted and takes the
        /// stored row's JobsSearchResponseId and SQLiteId when a job with the same Id exists; it
        /// then gets the bit OR'd in and is inserted or replaced. Example: if jobs 1 and 2 are
        /// Saved and the list holds jobs 2 and 3, job 1 loses Saved, and jobs 2 and 3 have it.
        /// </summary>
        public async Task UpdateTrackedJobs(IList<IJobResponse> jobs, TrackedJobStatus status)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedJobs = connection.GetAllWithChildren<SQLiteJobResponse>(v => (v.SQLiteJobStatus & (int)status) == (int)status);
                foreach (var job in persistedJobs)
                {
                    // &= ~status clears only this bit and leaves other flags; clearing Saved from
                    // Tracked|Saved leaves Tracked.
                    job.SQLiteJobStatus &= ~(int)status;
                }
                connection.UpdateAll(persistedJobs);

                var jobsToUpdate = new List<SQLiteJobResponse>(jobs.Count);
                foreach (var job in jobs)
                {
                    var parsedJob = new SQLiteJobResponse(job);
                    var persisted = connection.GetAllWithChildren<SQLiteJobResponse>(v => v.Id == parsedJob.Id).FirstOrDefault();

                    // Carrying these stored values over keeps the job attached to its search
                    // response. A job not yet stored gets 0 for both.
                    parsedJob.JobsSearchResponseId = persisted?.JobsSearchResponseId ?? 0;
                    parsedJob.SQLiteId = persisted?.SQLiteId ?? 0;

                    parsedJob.SQLiteJobStatus = parsedJob.SQLiteJobStatus | (int)status;

                    jobsToUpdate.Add(parsedJob);
                }

                connection.InsertOrReplaceAllWithChildren(jobsToUpdate);
            });
        }

        /// <summary>
        /// Office counterpart of UpdateTrackedJobs, matched by SiteCtlNum. The bit is cleared on
        /// every office that has it, then the listed offices are written with the bit set. Only
        /// OfficesSearchResponseId is carried over from the stored row.
        /// </summary>
        public async Task UpdateTrackedOffices(IList<IOffice> offices, TrackedOfficeStatus status)
        {
            await (await GetConnection()).RunInTransactionAsync(conn =>
            {
                var persistedOffices = conn.GetAllWithChildren<SQLiteOffice>(v => (v.SQLiteOfficeStatus & (int)status) == (int)status);
                foreach (var o in persistedOffices)
                {
                    o.SQLiteOfficeStatus &= ~(int)status;
                }
                conn.UpdateAll(persistedOffices);

                var officesToUpdate = new List<SQLiteOffice>(offices.Count);
                foreach (var o in offices)
                {
                    var parsedOffice = new SQLiteOffice(o);
                    var persisted = conn.GetAllWithChildren<SQLiteOffice>(v => v.SiteCtlNum == parsedOffice.SiteCtlNum).FirstOrDefault();

                    parsedOffice.OfficesSearchResponseId = persisted?.OfficesSearchResponseId ?? 0;

                    parsedOffice.SQLiteOfficeStatus = parsedOffice.SQLiteOfficeStatus | (int)status;

                    officesToUpdate.Add(parsedOffice);
                }

                conn.InsertOrReplaceAllWithChildren(officesToUpdate);
            });
        }

        /// <summary>
        /// Sets the status bit and NeedSync on stored offices whose SiteCtlNum is listed. Numbers
        /// with no stored office are skipped, so no rows are created.
        /// </summary>
        public async Task TrackOffices(IList<int> siteCtlNum, TrackedOfficeStatus status, bool needSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedOffices = connection.GetAllWithChildren<SQLiteOffice>(v => siteCtlNum.Contains(v.SiteCtlNum));
                foreach (var office in persistedOffices)
                {
                    office.SQLiteOfficeStatus |= (int)status;
                    office.NeedSync = needSync;
                }
                connection.UpdateAll(persistedOffices);
            });
        }

        /// <summary>
        /// Matches jobs whose status contains every bit of status; other bits may also be set.
        /// </summary>
        public async Task<IList<IJobResponse>> GetTrackedJobs(TrackedJobStatus status)
        {
            var trackedJobs = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteJobResponse>(v => (v.SQLiteJobStatus & (int)status) == (int)status, recursive: true);
            return trackedJobs.Cast<IJobResponse>().ToList();
        }

        /// <summary>
        /// Combines both masks, so a job matches only when all status bits are set and none of the
        /// notContains bits are. Example: status Saved with notContains Tracked returns saved but
        /// untracked jobs. A job with both bits masks to Saved|Tracked, which differs from Saved.
        /// </summary>
        public async Task<IList<IJobResponse>> GetTrackedJobs(TrackedJobStatus status, TrackedJobStatus notContains)
        {
            var value = (int)notContains | (int)status;
            var trackedJobs = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteJobResponse>(v => (v.SQLiteJobStatus & value) == (int)status, recursive: true);
            return trackedJobs.Cast<IJobResponse>().ToList();
        }

        /// <summary>
        /// Matches offices whose status contains every bit of status.
        /// </summary>
        public async Task<IList<IOffice>> GetTrackedOffices(TrackedOfficeStatus status)
        {
            var trackedOffices = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteOffice>(v => (v.SQLiteOfficeStatus & (int)status) == (int)status, recursive: true);
            return trackedOffices.Cast<IOffice>().ToList();
        }

        /// <summary>
        /// Same mask rule as the job overload: every status bit set, no notContains bit set.
        /// </summary>
        public async Task<IList<IOffice>> GetTrackedOffices(TrackedOfficeStatus status, TrackedOfficeStatus notContains)
        {
            var value = (int)notContains | (int)status;
            var trackedOffices = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteOffice>(v => (v.SQLiteOfficeStatus & value) == (int)status, recursive: true);
            return trackedOffices.Cast<IOffice>().ToList();
        }

        /// <summary>
        /// Adds the bit and sets NeedSync on stored jobs whose Id is listed. Ids with no stored job
        /// are skipped, so this never creates rows.
        /// </summary>
        public async Task TrackJobs(IList<int> ids, TrackedJobStatus status, bool needSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedJobs = connection.GetAllWithChildren<SQLiteJobResponse>(v => ids.Contains(v.Id));
                foreach (var persistedJob in persistedJobs)
                {
                    persistedJob.SQLiteJobStatus = persistedJob.SQLiteJobStatus | (int)status;

                    persistedJob.NeedSync = needSync;
                }

                connection.UpdateAll(persistedJobs);
            });
        }

        /// <summary>
        /// Clears the bit and sets NeedSync on the listed stored jobs; their other status bits
        /// stay.
        /// </summary>
        public async Task UntrackJobs(IList<int> ids, TrackedJobStatus status, bool needSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedJobs = connection.GetAllWithChildren<SQLiteJobResponse>(v => ids.Contains(v.Id));
                foreach (var persistedJob in persistedJobs)
                {
                    persistedJob.SQLiteJobStatus &= ~(int)status;
                    persistedJob.NeedSync = needSync;
                }

                connection.UpdateAll(persistedJobs);
            });
        }

        /// <summary>
        /// Office counterpart of UntrackJobs, matched by SiteCtlNum.
        /// </summary>
        public async Task UntrackOffices(IList<int> siteCtlNum, TrackedOfficeStatus status, bool needSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedOffices = connection.GetAllWithChildren<SQLiteOffice>(v => siteCtlNum.Contains(v.SiteCtlNum));
                foreach (var persistedOffice in persistedOffices)
                {
                    persistedOffice.SQLiteOfficeStatus &= ~(int)status;
                    persistedOffice.NeedSync = needSync;
                }

                connection.UpdateAll(persistedOffices);
            });
        }

        /// <summary>
        /// Adds the bit and sets NeedSync on the listed stored jobs, with the same steps as
        /// TrackJobs.
        /// </summary>
        public async Task ApplyJobs(IList<int> ids, TrackedJobStatus status, bool needSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedJobs = connection.GetAllWithChildren<SQLiteJobResponse>(v => ids.Contains(v.Id));
                foreach (var persistedJob in persistedJobs)
                {
                    persistedJob.SQLiteJobStatus = persistedJob.SQLiteJobStatus | (int)status;
                    persistedJob.NeedSync = needSync;
                }

                connection.UpdateAll(persistedJobs);
            });
        }

        /// <summary>
        /// Adds the bit to the listed stored offices without changing their NeedSync flag.
        /// </summary>
        public async Task ApplyOffices(IList<int> siteCtlNums, TrackedOfficeStatus status)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedOffices = connection.GetAllWithChildren<SQLiteOffice>(v => siteCtlNums.Contains(v.SiteCtlNum));
                foreach (var persistedOffice in persistedOffices)
                {
                    persistedOffice.SQLiteOfficeStatus |= (int)status;
                }

                connection.UpdateAll(persistedOffices);
            });
        }

        /// <summary>
        /// Adds the bit and sets NeedSync on the listed jobs. Each job is loaded and rewritten with
        /// its children, one InsertOrReplace per job.
        /// </summary>
        public async Task ViewJobs(IList<int> ids, TrackedJobStatus status, bool needSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedJobs = connection.GetAllWithChildren<SQLiteJobResponse>(v => ids.Contains(v.Id), recursive: true);
                if (persistedJobs?.Count > 0)
                {
                    foreach (var persistedJob in persistedJobs)
                    {
                        if (persistedJob != null)
                        {
                            persistedJob.SQLiteJobStatus |= (int)status;
                            persistedJob.NeedSync = needSync;
                            connection.InsertOrReplaceWithChildren(persistedJob, recursive: true);
                        }
                    }
                }
            });
        }

        #endregion Tracked / Applied Jobs

        #region Synchronized Entity

        /// <summary>
        /// Returns every row of T with its children, whatever its NeedSync value.
        /// </summary>
        public async Task<IList<T>> GetSynchronized<T>()
            where T : class, ISynchronized, new()
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAllWithChildrenAsync<T>(recursive: true);
        }

        /// <summary>
        /// Returns only rows of T still flagged NeedSync, the local changes not yet synchronized.
        /// </summary>
        public async Task<IList<T>> GetSynchronizationPending<T>()
            where T : class, ISynchronized, new()
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAllWithChildrenAsync<T>(s => s.NeedSync, recursive: true);
        }

        /// <summary>
        /// Deletes, with their children, the rows of T whose NeedSync is still set, which drops
        /// those unsynchronized local changes.
        /// </summary>
        public async Task RemoveSynchronizationPending<T>()
            where T : class, ISynchronized, new()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var notSynchronized = connection.GetAllWithChildren<T>(s => s.NeedSync, recursive: true);
                connection.DeleteAll(notSynchronized, recursive: true);
            });
        }

        /// <summary>
        /// Sets NeedSync on the rows that are currently pending and writes them back with their
        /// children; with the default false, this marks them synchronized. The pending rows are
        /// loaded before the transaction starts, so only the write is transactional. Rows already
        /// at NeedSync false are not loaded and stay as they are.
        /// </summary>
        public async Task SetSynchronizationState<T>(bool needSync = false)
            where T : class, ISynchronized, new()
        {
            var _connection = await GetConnection();

            var all = await GetSynchronizationPending<T>();
            await _connection.RunInTransactionAsync(connection =>
            {
                foreach (var synchronized in all)
                {
                    synchronized.NeedSync = needSync;
                }

                connection.InsertOrReplaceAllWithChildren(all, recursive: true);
            });
        }

        #endregion

        #region Profile

        /// <summary>
        /// Single-row read: the first stored personal information with children, or null.
        /// </summary>
        public async Task<IPersonalInformation> GetPersonalInformation()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<SQLitePersonalInformation>(recursive: true);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Inserts or replaces by primary key. InsertOrReplaceAsync writes only this row, not its
        /// related children; needSync marks it as a pending local change.
        /// </summary>
        public async Task SavePersonalInformation(IPersonalInformation personalInformation, bool needSync = false)
        {
            var asyncConnection = await GetConnection();
            var sqlitePersonalInformation = new SQLitePersonalInformation(personalInformation) { NeedSync = needSync };

            await asyncConnection.InsertOrReplaceAsync(sqlitePersonalInformation);
        }

        #endregion

        #region Skill

        /// <summary>
        /// Loads skills with their direct relationships only.
        /// </summary>
        public async Task<IEnumerable<ISkill>> GetSkills()
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAllWithChildrenAsync<SQLiteSkill>(recursive: false);
        }

        /// <summary>
        /// Inserts or replaces each skill by primary key with its children. Stored skills absent
        /// from the list are kept, whereas SaveWorkHistory clears its table first.
        /// </summary>
        public async Task SaveSkills(IEnumerable<ISkill> skills)
        {
            var asyncConnection = await GetConnection();

            var sqliteItems = skills.Select(skill => new SQLiteSkill(skill));

            await asyncConnection.InsertOrReplaceAllWithChildrenAsync(sqliteItems, recursive: true);
        }

        /// <summary>
        /// Deletes, with their children, every skill whose Description equals the given text
        /// exactly.
        /// </summary>
        public async Task RemoveSkillByDescription(string description)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var existingSkills = connection.GetAllWithChildren<SQLiteSkill>(x => x.Description == description, recursive: true);

                connection.DeleteAll(existingSkills, recursive: true);
            });
        }

        /// <summary>
        /// Inserts or replaces one skill by primary key, without children.
        /// </summary>
        public async Task AddSkill(ISkill skillParams)
        {
            var asyncConnection = await GetConnection();
            var skill = new SQLiteSkill(skillParams);
            await asyncConnection.InsertOrReplaceAsync(skill);
        }

        #endregion

        #region WorkHistory

        /// <summary>
        /// All work history entries with their full child graphs.
        /// </summary>
        public async Task<IEnumerable<IWorkHistory>> GetWorkHistory()
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAllWithChildrenAsync<SQLiteWorkHistory>(recursive: true);
        }

        /// <summary>
        /// Replaces the whole work history in one transaction: existing entries and their children
        /// are deleted, and the new list is inserted. An empty list leaves no entries. The Select
        /// is enumerated inside the transaction by the insert.
        /// </summary>
        public async Task SaveWorkHistory(IEnumerable<IWorkHistory> workHistory)
        {
            var sqliteItems = workHistory.Select(w => new SQLiteWorkHistory(w));

            var asyncConnection = await GetConnection();
            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var existingWorkHistory = connection.GetAllWithChildren<SQLiteWorkHistory>(recursive: true);

                connection.DeleteAll(existingWorkHistory, recursive: true);
                connection.InsertOrReplaceAllWithChildren(sqliteItems, recursive: true);
            });
        }

        /// <summary>
        /// Adds or overwrites one entry by primary key with its children, leaving the other entries
        /// as they are.
        /// </summary>
        public async Task AddWorkHistory(IWorkHistory argument)
        {
            var asyncConnection = await GetConnection();

            var sqliteItem = new SQLiteWorkHistory(argument);

            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: true);
        }

        /// <summary>
        /// Deletes, with their children, the entries with this Id; an unknown Id deletes nothing.
        /// </summary>
        public async Task RemoveWorkHistoryById(int id)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var toRemove = connection.GetAllWithChildren<SQLiteWorkHistory>(x => x.Id == id, recursive: true);
                connection.DeleteAll(toRemove, recursive: true);
            });
        }

        /// <summary>
        /// DeleteAll&lt;T&gt; clears the work history table only; child rows are not cascaded,
        /// unlike the recursive deletes above.
        /// </summary>
        public async Task RemoveAllWorkHistoryItems()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<SQLiteWorkHistory>();
            });
        }

        #endregion

        #region Sections

        /// <summary>
        /// Single-row read of section data with children, or null.
        /// </summary>
        public async Task<ISections> GetSections()
        {
            var asyncConnection = await GetConnection();

            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteSections>(recursive: true);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Inserts or replaces the sections by primary key with their children.
        /// </summary>
        public async Task SaveSections(ISections sections)
        {
            var asyncConnection = await GetConnection();
            var sqliteItem = new SQLiteSections(sections);
            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: true);
        }

        #endregion

        #region Availability

        /// <summary>
        /// Dates are loaded with direct relationships only.
        /// </summary>
        public async Task<IEnumerable<IDateAvailable>> GetDatesAvailable()
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAllWithChildrenAsync<SQLiteDateAvailable>(recursive: false);
        }

        /// <summary>
        /// Replaces all stored dates with the given ones in one transaction; an empty input clears
        /// them.
        /// </summary>
        public async Task SaveDatesAvailable(IEnumerable<IDateAvailable> datesAvailable)
        {
            var asyncConnection = await GetConnection();

            var sqliteItems = new List<SQLiteDateAvailable>();
            foreach (var dateAvailable in datesAvailable)
            {
                sqliteItems.Add(new SQLiteDateAvailable(dateAvailable));
            }

            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var existingDatesAvailable = connection.GetAllWithChildren<SQLiteDateAvailable>(recursive: true);
                connection.DeleteAll(existingDatesAvailable, recursive: true);
                connection.InsertOrReplaceAllWithChildren(sqliteItems, recursive: true);
            });
        }

        #endregion

        #region Country State

        /// <summary>
        /// State lists are cached per country, and the CountryId set here is what GetStateResponse
        /// filters on. With recursive false, the child objects themselves are not inserted by this
        /// call.
        /// </summary>
        public async Task SaveStateResponse(int countryId, IStateResponse stateResponse)
        {
            var asyncConnection = await GetConnection();
            var sqliteItem = new SQLiteStateResponse(stateResponse) { CountryId = countryId };
            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: false);
        }

        /// <summary>
        /// Returns the first state response stored for countryId with its children, or null.
        /// </summary>
        public async Task<IStateResponse> GetStateResponse(int countryId)
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteStateResponse>(sr => sr.CountryId == countryId, recursive: true);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Same non-recursive write for the country list, which GetCountryResponse reads back as
        /// the first row.
        /// </summary>
        public async Task SaveCountryResponse(ICountryResponse countriesResponse)
        {
            var asyncConnection = await GetConnection();
            var sqliteItem = new SQLiteCountryResponse(countriesResponse);
            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: false);
        }

        public async Task<ICountryResponse> GetCountryResponse()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<SQLiteCountryResponse>(recursive: true);
            return query.FirstOrDefault();
        }

        #endregion

        #region My Jobs

        /// <summary>
        /// Replaces the cached assigned jobs of one type in one transaction: rows of that type are
        /// deleted with their children, and the given jobs are inserted. Jobs of other types stay.
        /// The type filter runs in memory after all assigned jobs are loaded.
        /// </summary>
        public async Task UpdateMyAssignedJobs(IList<IAssignedJob> jobs, MyJobType type)
        {
            var asyncConnection = await GetConnection();

            var sqliteJobs = new List<SQLiteAssignedJob>();
            foreach (var job in jobs)
            {
                sqliteJobs.Add(new SQLiteAssignedJob(job));
            }

            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var jobsToRemove = connection.GetAllWithChildren<SQLiteAssignedJob>(recursive: true).Where(j => j.Type == type);

                connection.DeleteAll(jobsToRemove, recursive: true);
                connection.InsertOrReplaceAllWithChildren(sqliteJobs, recursive: true);

            });
        }

        /// <summary>
        /// Filters on TypeValue inside the query; the null-conditional guards a null result before
        /// the cast.
        /// </summary>
        public async Task<IList<IAssignedJob>> GetMyAssignedJobs(MyJobType type)
        {
            var asyncConnection = await GetConnection();
            return (await asyncConnection.GetAllWithChildrenAsync<SQLiteAssignedJob>(j => j.TypeValue == (int)type, recursive: true))?.Cast<IAssignedJob>().ToList();
        }

        /// <summary>
        /// Deletes every row with the job's Key before inserting the new one, so repeated updates
        /// leave one row for that Key.
        /// </summary>
        public async Task UpdateMyAssignedDetailedJob(IAssignedDetailedJob job)
        {
            var asyncConnection = await GetConnection();

            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var jobsToRemove = connection.GetAllWithChildren<SQLiteAssignedDetailedJob>(a => a.Key == job.Key, recursive: true);

                connection.DeleteAll(jobsToRemove, recursive: true);
                connection.InsertOrReplaceWithChildren(new SQLiteAssignedDetailedJob(job), recursive: true);
            });
        }

        /// <summary>
        /// SingleOrDefault throws if more than one row has this Key; UpdateMyAssignedDetailedJob
        /// keeps it to one.
        /// </summary>
        public async Task<IAssignedDetailedJob> GetMyAssignedDetailedJob(string key)
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteAssignedDetailedJob>(j => j.Key == key, recursive: true);
            return query.SingleOrDefault();
        }

        /// <summary>
        /// Deletes the week's time card. Rows with the encoded key are loaded, and the one whose
        /// first day's ShiftStart falls on beginningOfWeek's date is removed with its children.
        /// Cards with no days or no ShiftStart never match, and nothing happens when none does.
        /// </summary>
        public async Task DeleteTimeCard(string jobDetailsKey, DateTime beginningOfWeek)
        {
            await (await GetConnection()).RunInTransactionAsync(asyncConnection =>
            {
                var key = TimeCardHelper.EncodeTimecardKeyForSelectedWeek(jobDetailsKey, beginningOfWeek);

                var persistedTimeCard = asyncConnection.GetAllWithChildren<SQLiteTimeCard>(tc => tc.JobDetailsKey == key, recursive: true)
                    .FirstOrDefault(tc => tc.SQLiteDays.FirstOrDefault()?.ShiftStart?.Date == beginningOfWeek.Date);

                if (persistedTimeCard != null)
                {
                    asyncConnection.Delete(persistedTimeCard, recursive: true);
                }
            });
        }

        /// <summary>
        /// Uses the same key and first-day date match as DeleteTimeCard; returns null when no card
        /// matches.
        /// </summary>
        public async Task<ITimeCard> GetTimeCard(string jobDetailsKey, DateTime beginningOfWeek)
        {
            var asyncConnection = await GetConnection();

            var key = TimeCardHelper.EncodeTimecardKeyForSelectedWeek(jobDetailsKey, beginningOfWeek);

            // Children are loaded with recursion, so the days carry their events (a day's Events
            // throws without them).
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteTimeCard>(tc => tc.JobDetailsKey == key, recursive: true);

            return query?.FirstOrDefault(tc => tc.SQLiteDays.FirstOrDefault()?.ShiftStart?.Date == beginningOfWeek.Date);
        }

        /// <summary>
        /// Replaces the week's time card. The matching card, found as in DeleteTimeCard, is deleted
        /// with its children, and the new data is inserted under the encoded key. markEdited
        /// becomes NeedSync, so a local edit can be flagged for sync, while the default false
        /// stores the card unflagged.
        /// </summary>
        public async Task UpdateTimeCard(ITimeCard data, string jobDetailsKey, DateTime beginningOfWeek, bool markEdited = false)
        {
            await (await GetConnection()).RunInTransactionAsync(asyncConnection =>
            {
                var key = TimeCardHelper.EncodeTimecardKeyForSelectedWeek(jobDetailsKey, beginningOfWeek);

                var existingTimeCard = asyncConnection.GetAllWithChildren<SQLiteTimeCard>(tc => tc.JobDetailsKey == key, recursive: true)
                    .FirstOrDefault(tc => tc.SQLiteDays.FirstOrDefault()?.ShiftStart?.Date == beginningOfWeek.Date);

                if (existingTimeCard != null)
                {
                    asyncConnection.Delete(existingTimeCard, recursive: true);
                }

                asyncConnection.InsertWithChildren(new SQLiteTimeCard(data, key) { NeedSync = markEdited }, recursive: true);
            });
        }

        #endregion : My Jobs

        #region My Availability

        /// <summary>
        /// Single-row read of the preferred availability with children, or null.
        /// </summary>
        public async Task<IAvailability> GetPreferredAvailability()
        {
            var asyncConnection = await GetConnection();
            var all = await asyncConnection.GetAllWithChildrenAsync<SQLitePreferredAvailability>(recursive: true);
            return all.FirstOrDefault();
        }

        /// <summary>
        /// DeleteAll clears the availability table without cascading, then one new row with
        /// children is inserted, so reads see only the latest.
        /// </summary>
        public async Task SavePreferredAvailability(IAvailability data, bool needSync = false)
        {
            await (await GetConnection()).RunInTransactionAsync(sqLite =>
            {
                sqLite.DeleteAll<SQLitePreferredAvailability>();
                sqLite.InsertWithChildren(new SQLitePreferredAvailability(data) { NeedSync = needSync }, recursive: true);
            });
        }

        #endregion : My Availability

        #region Pay Statements

        /// <summary>
        /// First stored years-paid record with children, or null.
        /// </summary>
        public async Task<IYearsPaid> GetYearsPaid()
        {
            var asyncConnection = await GetConnection();
            var persistedYears = (await asyncConnection.GetAllWithChildrenAsync<SQLiteYearsPaid>(recursive: true)).ToList();
            return persistedYears.FirstOrDefault();
        }

        /// <summary>
        /// Keeps one years-paid record by clearing the table before inserting.
        /// </summary>
        public async Task SaveYearsPaid(IYearsPaid yearsPaid)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<SQLiteYearsPaid>();
                connection.InsertWithChildren(new SQLiteYearsPaid(yearsPaid), recursive: true);
            });
        }

        /// <summary>
        /// Checks for one year, sorted descending by the value CheckDate.USCultureDate() returns
        /// rather than by the raw stored value.
        /// </summary>
        public async Task<IEnumerable<ICheck>> GetChecks(int year)
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLitePayStatementCheck>(c => c.Year == year, recursive: true);
            return query.OrderByDescending(c => c.CheckDate.USCultureDate());
        }

        /// <summary>
        /// Replaces the checks of this year only; checks of other years stay cached.
        /// </summary>
        public async Task SaveChecks(int year, IEnumerable<ICheck> checks)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persistedChecks = connection.GetAllWithChildren<SQLitePayStatementCheck>(c => c.Year == year, recursive: true).ToList();
                connection.DeleteAll(persistedChecks, recursive: true);

                var sqliteChecks = checks.Select(c => new SQLitePayStatementCheck(c, year));
                connection.InsertOrReplaceAllWithChildren(sqliteChecks, recursive: true);
            });
        }

        #endregion

        #region Tracked Office

        /// <summary>
        /// Replaces one office by SiteCtlNum. The stored row is deleted with its children, and the
        /// new one is inserted with the stored OfficesSearchResponseId, or 0 for an office not yet
        /// stored. The insert is not recursive, so the new office's child objects are not inserted
        /// by this call.
        /// </summary>
        public async Task SaveOffice(IOffice office)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persisted = connection
                    .GetAllWithChildren<SQLiteOffice>(v => v.SiteCtlNum == office.SiteCtlNum, recursive: true)
                    .FirstOrDefault();

                var model = new SQLiteOffice(office)
                {
                    OfficesSearchResponseId = persisted?.OfficesSearchResponseId ?? 0
                };

                if (persisted != null)
                {
                    connection.Delete(persisted, recursive: true);
                }

                connection.InsertWithChildren(model, recursive: false);
            });
        }

        /// <summary>
        /// GetAsync with a predicate takes the first matching office and throws when none matches,
        /// rather than returning null.
        /// </summary>
        public async Task<IOffice> GetOffice(int siteCtlNum)
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAsync<SQLiteOffice>(o => o.SiteCtlNum == siteCtlNum);
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Replaces the whole notification list in one transaction. DeleteAll clears the
        /// notification table itself, then the new notifications are inserted with their children.
        /// </summary>
        public async Task SaveNotifications(IEnumerable<INotificationWithPayload> notifications)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var sqliteNotifications = notifications.Select(n => new SQLiteNotificationWithPayload(n));

                connection.DeleteAll<SQLiteNotificationWithPayload>();
                connection.InsertAllWithChildren(sqliteNotifications, recursive: true);
            });
        }

        /// <summary>
        /// Hides soft-deleted notifications, those kept by DeleteNotification with Deleted set
        /// until the deletion syncs. The filter runs in memory.
        /// </summary>
        public async Task<IEnumerable<INotificationWithPayload>> GetNotifications()
        {
            var asyncConnection = await GetConnection();
            var all = await asyncConnection.GetAllWithChildrenAsync<SQLiteNotificationWithPayload>();
            return all.Where(x => !x.Deleted);
        }

        /// <summary>
        /// Marks the notification with this MessageId as Viewed and records whether that change
        /// still needs syncing; an unknown id changes nothing.
        /// </summary>
        public async Task MarkNotificationRead(int notificationId, bool needsSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persisted = connection.GetAllWithChildren<SQLiteNotificationWithPayload>(n => n.MessageId == notificationId, recursive: true)
                    .FirstOrDefault();

                if (persisted != null)
                {
                    persisted.Status = NotificationStatus.Viewed;
                    persisted.NeedSync = needsSync;
                    connection.UpdateWithChildren(persisted);
                }
            });
        }

        /// <summary>
        /// With needsSync, the notification is kept and flagged Deleted and NeedSync, so the
        /// deletion can be sent later while GetNotifications hides it. Without needsSync, the row
        /// and its children are removed at once. An unknown id changes nothing.
        /// </summary>
        public async Task DeleteNotification(int notificationId, bool needsSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persisted = connection.GetAllWithChildren<SQLiteNotificationWithPayload>(n => n.MessageId == notificationId, recursive: true)
                    .FirstOrDefault();

                if (persisted != null)
                {
                    if (needsSync)
                    {
                        persisted.Deleted = true;
                        persisted.NeedSync = true;
                        connection.UpdateWithChildren(persisted);
                    }
                    else
                    {
                        connection.Delete(persisted, recursive: true);
                    }
                }
            });
        }

        /// <summary>
        /// Looks the notification up by MessageId; an unknown id leaves the database unchanged.
        /// </summary>
        public async Task SendFeedback(int notificationId, string payloadValue, bool needsSync)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persisted = connection.GetAllWithChildren<SQLiteNotificationWithPayload>(n => n.MessageId == notificationId, recursive: true)
                    .FirstOrDefault();

                if (persisted != null)
                {
                    // Replying sets the status to Submitted and stores the chosen payload value on
                    // the notification.
                    persisted.Status = NotificationStatus.Submitted;
                    persisted.PayloadValue = payloadValue;
                    // needsSync records whether the reply still has to be synced.
                    persisted.NeedSync = needsSync;
                    connection.UpdateWithChildren(persisted);
                }
            });
        }

        #endregion

        #region Online.Config

        /// <summary>
        /// First stored settings response, or null.
        /// </summary>
        public async Task<ISettingsResponse> GetWebSettings()
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteSettingsResponse>();
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Keeps a single settings response: the table is cleared, then the new response is
        /// inserted with its children.
        /// </summary>
        public async Task SaveWebSettings(ISettingsResponse settings)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<SQLiteSettingsResponse>();
                connection.InsertWithChildren(new SQLiteSettingsResponse(settings), recursive: true);
            });
        }

        /// <summary>
        /// First stored feature settings response, or null.
        /// </summary>
        public async Task<IFeatureSettingResponse> GetFeatureSettings()
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteFeatureSettingsResponse>();
            return query.FirstOrDefault();

        }

        /// <summary>
        /// Same clear-and-insert replacement, applied to feature settings.
        /// </summary>
        public async Task SaveFeatureSettings(IFeatureSettingResponse settings)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<SQLiteFeatureSettingsResponse>();
                connection.InsertWithChildren(new SQLiteFeatureSettingsResponse(settings), recursive: true);
            });

        }

        #endregion : Online.Config

        #region Sweepstake

        /// <summary>
        /// First stored sweepstake, or null.
        /// </summary>
        public async Task<ISweepstake> GetSweepstake()
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteSweepstake>();
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Clears the sweepstake table and stores the new one. With recursive false, its child
        /// objects are not inserted.
        /// </summary>
        public async Task UpdateSweepstake(ISweepstake sweepstake)
        {
            var asyncConnection = await GetConnection();
            await asyncConnection.RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<SQLiteSweepstake>();

                var dataBaseModel = new SQLiteSweepstake(sweepstake);
                connection.InsertOrReplaceWithChildren(dataBaseModel, recursive: false);
            });
        }

        #endregion : Sweepstake

        #region References

        /// <summary>
        /// References with direct relationships only.
        /// </summary>
        public async Task<IEnumerable<IReference>> GetReferences()
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAllWithChildrenAsync<SQLiteReference>(recursive: false);
        }

        /// <summary>
        /// Replaces the full reference list in one transaction; an empty list clears it.
        /// </summary>
        public async Task SaveReferences(IEnumerable<IReference> reference)
        {
            var sqliteItems = reference.Select(r => new SQLiteReference(r));

            var asyncConnection = await GetConnection();
            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var existingReferences = connection.GetAllWithChildren<SQLiteReference>(recursive: true);

                connection.DeleteAll(existingReferences, recursive: true);
                connection.InsertOrReplaceAllWithChildren(sqliteItems, recursive: true);
            });
        }

        /// <summary>
        /// Clears the reference table only, without cascading to children.
        /// </summary>
        public async Task RemoveAllReferences()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<SQLiteReference>();
            });
        }

        /// <summary>
        /// Inserts or replaces by primary key without inserting children. CreateReference does the
        /// same, so either call overwrites a reference with the same key.
        /// </summary>
        public async Task UpdateReference(IReference reference)
        {
            var asyncConnection = await GetConnection();

            var sqliteItem = new SQLiteReference(reference);

            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: false);
        }

        public async Task CreateReference(IReference reference)
        {
            var asyncConnection = await GetConnection();
            var sqliteItem = new SQLiteReference(reference);
            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: false);
        }

        /// <summary>
        /// Loads the reference by primary key and deletes it with its children.
        /// </summary>
        public async Task DeleteReference(int referenceId)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persisted = connection.GetWithChildren<SQLiteReference>(referenceId, recursive: false);
                connection.Delete(persisted, recursive: true);
            });
        }

        #endregion : References

        #region Agreement

        /// <summary>
        /// Single agreement record with children, or null.
        /// </summary>
        public async Task<IAgreement> GetAgreements()
        {
            var asyncConnection = await GetConnection();
            var all = await asyncConnection.GetAllWithChildrenAsync<SQLiteAgreement>(recursive: true);
            return all.FirstOrDefault();
        }

        #endregion Agreement

        #region Education history      

        /// <summary>
        /// Single high school status record with children, or null.
        /// </summary>
        public async Task<ICompletedHighSchool> GetHighSchoolCompletionStatus()
        {
            var asyncConnection = await GetConnection();
            var all = await asyncConnection.GetAllWithChildrenAsync<SQLiteCompletedHighSchool>(recursive: true);
            return all.FirstOrDefault();
        }

        /// <summary>
        /// Keeps one record: existing records and their children are deleted, then a record built
        /// from HighSchoolGraducateTypes is written.
        /// </summary>
        public async Task SaveHighSchoolCompletionStatus(ICompletedHighSchool data)
        {
            var asyncConnection = await GetConnection();

            var model = new SQLiteCompletedHighSchool(data.HighSchoolGraducateTypes);

            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var existingRecords = connection.GetAllWithChildren<SQLiteCompletedHighSchool>(recursive: true);
                connection.DeleteAll(existingRecords, recursive: true);

                connection.InsertOrReplaceWithChildren(model, recursive: false);
            });
        }

        /// <summary>
        /// Overload taking the parameter object; performs the same replacement as the DTO overload.
        /// </summary>
        public async Task SaveHighSchoolCompletionStatus(CompletedHighSchoolParams data)
        {
            var asyncConnection = await GetConnection();

            var model = new SQLiteCompletedHighSchool(data.HighSchoolGraducateTypes);

            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var existingRecords = connection.GetAllWithChildren<SQLiteCompletedHighSchool>(recursive: true);
                connection.DeleteAll(existingRecords, recursive: true);

                connection.InsertOrReplaceWithChildren(model, recursive: false);
            });
        }

        /// <summary>
        /// Education items with direct relationships only.
        /// </summary>
        public async Task<IEnumerable<IEducationHistoryItem>> GetEducationHistoryItems()
        {
            var asyncConnection = await GetConnection();
            return await asyncConnection.GetAllWithChildrenAsync<SQLiteEducationHistory>(recursive: false);
        }

        /// <summary>
        /// Replaces every education item in one transaction; an empty list clears them.
        /// </summary>
        public async Task SaveEducationHistoryItems(IEnumerable<IEducationHistoryItem> items)
        {
            var sqliteItems = items.Select(s => new SQLiteEducationHistory(s));

            var asyncConnection = await GetConnection();
            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var existingSkills = connection.GetAllWithChildren<SQLiteEducationHistory>(recursive: true);

                connection.DeleteAll(existingSkills, recursive: true);
                connection.InsertOrReplaceAllWithChildren(sqliteItems, recursive: true);
            });
        }

        /// <summary>
        /// Inserts or replaces by primary key without inserting children;
        /// CreateEducationHistoryItem does the same.
        /// </summary>
        public async Task UpdateEducationHistoryItem(IEducationHistoryItem item)
        {
            var asyncConnection = await GetConnection();

            var sqliteItem = new SQLiteEducationHistory(item);

            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: false);
        }

        public async Task CreateEducationHistoryItem(IEducationHistoryItem item)
        {
            var asyncConnection = await GetConnection();
            var sqliteItem = new SQLiteEducationHistory(item);
            await asyncConnection.InsertOrReplaceWithChildrenAsync(sqliteItem, recursive: false);
        }

        /// <summary>
        /// Looks the item up by primary key and deletes it with its children when found.
        /// </summary>
        public async Task DeleteEducationHistoryItem(int itemId)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var persisted = connection.GetWithChildren<SQLiteEducationHistory>(itemId, recursive: false);
                if (persisted != null)
                {
                    connection.Delete(persisted, recursive: true);
                }
            });
        }

        #endregion Education history

        #region Profile application

        /// <summary>
        /// Keeps one agreement row: the table is cleared, and a copy of the given agreement flagged
        /// with needSync is inserted with its children.
        /// </summary>
        public async Task SaveAgreements(IAgreement agreement, bool needSync = false)
        {
            await (await GetConnection()).RunInTransactionAsync(sqLite =>
            {
                sqLite.DeleteAll<SQLiteAgreement>();

                var sqliteAgreement = new SQLiteAgreement(agreement) { NeedSync = needSync };
                sqLite.InsertWithChildren(sqliteAgreement, recursive: true);
            });
        }

        /// <summary>
        /// Builds an agreement from the two parameter flags and stores it through SaveAgreements,
        /// which copies it into a new SQLiteAgreement and applies needSync again.
        /// </summary>
        public async Task SaveAgreementsParams(AgreementParams parameters, bool needSync = false)
        {
            var agreement = new SQLiteAgreement
            {
                IsAuthorized = parameters.IsAuthorized,
                MeetsAgeRequirement = parameters.MeetsAgeRequirement,
                NeedSync = needSync
            };

            await SaveAgreements(agreement, needSync);
        }

        #endregion Profile application

        #region Preferred Contact

        /// <summary>
        /// First stored communication channel with children, or null.
        /// </summary>
        public async Task<IPreferredCommunicationChannel> GetPreferredCommunicationChannel()
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLitePreferredCommunicationChannel>(recursive: true);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Clears the table and stores the new channel with its children.
        /// </summary>
        public async Task SavePreferredCommunicationChannel(IPreferredCommunicationChannel data)
        {
            await (await GetConnection()).RunInTransactionAsync(sqliteConnection =>
            {
                sqliteConnection.DeleteAll<SQLitePreferredCommunicationChannel>();
                sqliteConnection.InsertWithChildren(new SQLitePreferredCommunicationChannel(data), recursive: true);
            });
        }

        #endregion : Preferred Contact

        #region private helpers

        /// <summary>
        /// Generic single-row read: the first row of T with direct children, or null.
        /// </summary>
        private async Task<T> GetFirstOrDefault<T>()
            where T : class, new()
        {
            var query = await (await GetConnection()).GetAllWithChildrenAsync<T>();
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Clears T's table, sets the NeedSync flag on the passed object itself, then inserts it
        /// with its children.
        /// </summary>
        private async Task ReplaceAll<T>(T parameters, bool needSync)
            where T : class, ISynchronized, new()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<T>();

                parameters.NeedSync = needSync;
                connection.InsertWithChildren(parameters, recursive: true);
            });
        }

        /// <summary>
        /// Same clear-and-insert replacement, without touching a sync flag.
        /// </summary>
        private async Task ReplaceAll<T>(T parameters)
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<T>();

                connection.InsertWithChildren(parameters, recursive: true);
            });
        }

        /// <summary>
        /// Clears T's table in a transaction, without cascading to children.
        /// </summary>
        private async Task RemoveAll<T>()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<T>();
            });
        }

        #endregion : private helpers

        #region Interview

        /// <summary>
        /// Returns the stored interview with this InterviewKey and its children, or null.
        /// </summary>
        public async Task<SQLiteInterviewWithDetails> GetMyInterviewAsync(string key)
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteInterviewWithDetails>(j => j.InterviewKey == key, recursive: true);
            return query.FirstOrDefault();
            
        }

        /// <summary>
        /// Stores interview details by InterviewKey, checking for an existing interview before any
        /// transaction starts. If none is stored, the new one is inserted with its children.
        /// Otherwise, in one transaction, the SQLiteInterviewDetails rows whose Id equals the
        /// stored interview's Id are deleted with their children. The stored interview row itself
        /// is then deleted non-recursively, and the new data is inserted.
        /// </summary>
        public async Task UpdateMyInterviewAsync(IInterviewWithDetails interviewDetails)
        {
            var newConnection = await GetConnection();
            var interviewWithDetailsInDataBase = await GetMyInterviewAsync(interviewDetails.InterviewKey);
            if(interviewWithDetailsInDataBase == null)
            {
                await newConnection.InsertWithChildrenAsync(
                    new SQLiteInterviewWithDetails(interviewDetails), recursive: true);
            }
            else
            {
                await newConnection.RunInTransactionAsync(connection =>
                {
                    var existingInterviewDetails = connection.GetAllWithChildren<SQLiteInterviewDetails>(x => x.Id == interviewWithDetailsInDataBase.Id, recursive: true);
                    connection.DeleteAll(existingInterviewDetails, recursive: true);
                    connection.Delete(interviewWithDetailsInDataBase);
                    connection.InsertWithChildren(new SQLiteInterviewWithDetails(interviewDetails), recursive: true);
                });
            }
        }

        /// <summary>
        /// Returns all interviews with direct children, or a new empty list when none are stored.
        /// </summary>
        public async Task<IList<IInterview>> GetMyInterviewsAsync()
        {
            var asyncConnection = await GetConnection();
            var query = await asyncConnection.GetAllWithChildrenAsync<SQLiteInterview>();
            if (query == null || !query.Any())
            {
                return new List<IInterview>();
            }
            return query.Cast<IInterview>().ToList();
        }

        /// <summary>
        /// Replaces the full interview list in one transaction; an empty list clears it.
        /// </summary>
        public async Task UpdateMyInterviewsAsync(IList<IInterview> interviews)
        {
            var asyncConnection = await GetConnection();

            var sqliteInterviews = new List<SQLiteInterview>();
            foreach (var interview in interviews)
            {
                sqliteInterviews.Add(new SQLiteInterview(interview));
            }

            await asyncConnection.RunInTransactionAsync(connection =>
            {
                var existingInterviews = connection.GetAllWithChildren<SQLiteInterview>(recursive: true);
                connection.DeleteAll(existingInterviews, recursive: true);
                connection.InsertOrReplaceAllWithChildren(sqliteInterviews, recursive: true);
            });
        }
        #endregion
    }
}
