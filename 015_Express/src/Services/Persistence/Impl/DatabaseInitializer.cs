/*
 * Creates every table of the local SQLite store for the current connection and empties them on
 * request. GetConnectionToInitializedDataBase is the entry point. It fetches the connection
 * wrapper from the provider and runs InitializeConnection under a lock until that succeeds once
 * for the wrapper, then sets the wrapper's Initialized flag. ClearAllData goes through the same
 * entry point first, so the tables exist before their rows are deleted. Both table lists must name
 * the same types: a type that is created but not listed in ClearAllData keeps its rows after a
 * clear.
 */
using Express.Core.Services.Persistence.Models.Jobs;
using Express.Core.Services.Persistence.Models.Jobs.Params;
using Express.Core.Services.Persistence.Models.Lookup;
using Express.Core.Services.Persistence.Models.Profile;
using Express.Core.Services.Persistence.Models.Timesheet;
using Express.Models;
using Express.Services.Persistence.Impl.Models.Office;
using Express.Services.Persistence.Impl.Models.MyJobs;
using Express.Services.Persistence.Impl.Models.Profile;
using Express.Services.Persistence.Impl.Models.Settings;
using SQLite;
using System.Threading;
using System.Threading.Tasks;
using SQLiteJobSearchCriteria = Express.Core.Services.Persistence.Models.SQLiteJobSearchCriteria;

namespace Express.Services.Persistence.Impl
{
    public class DatabaseInitializer : IDatabaseInitializer
    {
        private readonly IDatabaseConnectionProvider _connectionProvider;
        /// <summary>
        /// Static, so every DatabaseInitializer instance shares this one lock, and only one
        /// initialization runs at a time across them, even for different connection wrappers. A
        /// start count of 1 and a maximum of 1 make it an awaitable mutual-exclusion lock.
        /// </summary>
        private static readonly SemaphoreSlim _initLock = new SemaphoreSlim(1, 1);

        public DatabaseInitializer(IDatabaseConnectionProvider connectionProvider)
        {
            _connectionProvider = connectionProvider;
        }

        /// <summary>
        /// Returns the raw connection only after its tables exist. Callers that find the flag
        /// already set skip the lock entirely.
        /// </summary>
        public async Task<SQLiteAsyncConnection> GetConnectionToInitializedDataBase()
        {
            // The Initialized flag lives on the wrapper the provider returns, not on this class. A
            // different wrapper object therefore starts with its own false flag and gets its own
            // table creation.
            var connection = DatabaseConnection;
            // The flag is set only after the tables are created, under a lock, so a second caller
            // waits until they exist. If creation throws, the flag stays false and creation is
            // tried again on the next call.
            if (!connection.Initialized)
            {
                await _initLock.WaitAsync();
                try
                {
                    // Checked again inside the lock because another caller may have finished
                    // initializing while this one waited. Without this check the tables would be
                    // created a second time.
                    if (!connection.Initialized)
                    {
                        await InitializeConnection(connection.Connection);
                        connection.Initialized = true;
                    }
                }
                finally
                {
                    // Released in finally so that a failed creation does not leave later callers
                    // waiting forever.
                    _initLock.Release();
                }
            }

            return connection.Connection;
        }

        /// <summary>
        /// Asks the provider on every access; nothing is cached here.
        /// </summary>
        private IDatabaseConnection DatabaseConnection => _connectionProvider.GetConnection();

        /// <summary>
        /// All CreateTable calls run in one transaction. If any one throws, the transaction rolls
        /// back and the exception reaches the caller, which leaves the flag false. In sqlite-net,
        /// CreateTable creates a missing table and adds columns missing from an existing one, so
        /// running it again is harmless.
        /// </summary>
        private async Task InitializeConnection(SQLiteAsyncConnection conn)
        {
            await conn.RunInTransactionAsync(c =>
            {
                c.CreateTable<SQLiteFindJobsResponse>();
                c.CreateTable<SQLiteFindOfficeResponse>();
                c.CreateTable<SQLiteJobResponse>();
                c.CreateTable<SQLiteKeyword>();
                c.CreateTable<SQLiteJobSearchCriteria>();
                c.CreateTable<SQLiteOffice>();
                c.CreateTable<SQLitePersonalInformation>();
                c.CreateTable<SQLiteSkill>();
                c.CreateTable<SQLiteWorkHistory>();
                c.CreateTable<SQLiteSections>();
                c.CreateTable<SQLiteStateResponse>();
                c.CreateTable<SQLiteCountryResponse>();
                c.CreateTable<SQLiteAssignedJob>();
                c.CreateTable<SQLiteAssignedDetailedJob>();
                c.CreateTable<SQLiteAssignmentDetails>();
                c.CreateTable<SQLiteUnsubmittedTimesheet>();
                c.CreateTable<SQLiteInterview>();
                c.CreateTable<SQLiteInterviewDetails>();
                c.CreateTable<SQLiteInterviewWithDetails>();
                c.CreateTable<Models.TimeCard.SQLiteTimeCard>();
                c.CreateTable<Models.TimeCard.SQLiteTimeCardDay>();
                c.CreateTable<Models.TimeCard.SQLiteTimeCardEvent>();
                c.CreateTable<SQLiteWeekSummary>();
                c.CreateTable<SQLiteDayInWeekSummary>();
                c.CreateTable<SQLiteTimelineEvent>();
                c.CreateTable<Location>();
                c.CreateTable<UserInfo>();
                c.CreateTable<SQLiteYearsPaid>();
                c.CreateTable<SQLitePayStatementCheck>();
                c.CreateTable<SQLitePay>();
                c.CreateTable<Express.Core.Services.Persistence.Models.Notifications.SQLiteNotificationWithPayload>();
                c.CreateTable<SQLiteDaySchedule>();
                c.CreateTable<SQLiteDateAvailable>();
                c.CreateTable<SQLiteSettingsResponse>();
                c.CreateTable<SQLiteFeatureSettingsResponse>();
                c.CreateTable<SQLiteSweepstake>();
                c.CreateTable<SQLiteReference>();
                c.CreateTable<SQLiteAgreement>();
                c.CreateTable<SQLitePreferredCommunicationChannel>();
                c.CreateTable<SQLiteCompletedHighSchool>();
                c.CreateTable<SQLiteEducationHistory>();
                c.CreateTable<SQLitePreferredAvailability>();
                c.CreateTable<Models.ApplicationProfile.SQLiteUserPrimaryLanguage>();
            });
        }

        public async Task ClearAllData()
        {
            // Goes through the lazy initializer so that every table below exists; DeleteAll on a
            // table that was never created would fail.
            var connection = await GetConnectionToInitializedDataBase();
            // Runs in one transaction, so either every table is emptied or, if a delete throws,
            // none are.
            await connection.RunInTransactionAsync(c =>
            {
                // DeleteAll removes rows only. The tables and their schemas stay, so the store is
                // usable at once without initializing again.
                c.DeleteAll<SQLiteFindJobsResponse>();
                c.DeleteAll<SQLiteFindOfficeResponse>();
                c.DeleteAll<SQLiteJobResponse>();
                c.DeleteAll<SQLiteKeyword>();
                c.DeleteAll<SQLiteJobSearchCriteria>();
                c.DeleteAll<SQLiteOffice>();
                c.DeleteAll<SQLitePersonalInformation>();
                c.DeleteAll<SQLiteSkill>();
                c.DeleteAll<SQLiteWorkHistory>();
                c.DeleteAll<SQLiteSections>();
                c.DeleteAll<SQLiteStateResponse>();
                c.DeleteAll<SQLiteCountryResponse>();
                c.DeleteAll<SQLiteAssignedJob>();
                c.DeleteAll<SQLiteAssignedDetailedJob>();
                c.DeleteAll<SQLiteAssignmentDetails>();
                c.DeleteAll<SQLiteUnsubmittedTimesheet>();
                c.DeleteAll<SQLiteInterview>();
                c.DeleteAll<SQLiteInterviewDetails>();
                c.DeleteAll<SQLiteInterviewWithDetails>();
                c.DeleteAll<Models.TimeCard.SQLiteTimeCard>();
                c.DeleteAll<Models.TimeCard.SQLiteTimeCardDay>();
                c.DeleteAll<Models.TimeCard.SQLiteTimeCardEvent>();
                c.DeleteAll<SQLiteWeekSummary>();
                c.DeleteAll<SQLiteDayInWeekSummary>();
                c.DeleteAll<SQLiteTimelineEvent>();
                c.DeleteAll<Location>();
                c.DeleteAll<UserInfo>();
                c.DeleteAll<SQLiteYearsPaid>();
                c.DeleteAll<SQLitePayStatementCheck>();
                c.DeleteAll<SQLitePay>();
                c.DeleteAll<Express.Core.Services.Persistence.Models.Notifications.SQLiteNotificationWithPayload>();
                c.DeleteAll<SQLiteDaySchedule>();
                c.DeleteAll<SQLiteDateAvailable>();
                c.DeleteAll<SQLiteSettingsResponse>();
                c.DeleteAll<SQLiteFeatureSettingsResponse>();
                c.DeleteAll<SQLiteSweepstake>();
                c.DeleteAll<SQLiteReference>();
                c.DeleteAll<SQLiteAgreement>();
                c.DeleteAll<SQLitePreferredCommunicationChannel>();
                c.DeleteAll<SQLiteCompletedHighSchool>();
                c.DeleteAll<SQLiteEducationHistory>();
                c.DeleteAll<SQLitePreferredAvailability>();
                c.DeleteAll<Models.ApplicationProfile.SQLiteUserPrimaryLanguage>();
            });
        }
    }
}
