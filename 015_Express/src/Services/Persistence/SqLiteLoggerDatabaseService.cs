using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Models;
using SQLite;

namespace Express.Services.Persistence
{
    /// <summary>
    /// Stores diagnostic LogEntry rows in the debug database that belongs to the current
    /// environment.
    /// </summary>
    public class SqLiteLoggerDatabaseService : ILoggerDatabaseService
    {
        private readonly IDebugDatabaseConnectionProvider _connectionProvider;

        public SqLiteLoggerDatabaseService(IDebugDatabaseConnectionProvider connectionProvider)
        {
            _connectionProvider = connectionProvider;
        }

        private async Task InitializeConnection(SQLiteAsyncConnection asyncConnection)
        {
            await asyncConnection.RunInTransactionAsync(c =>
            {
                c.CreateTable<LogEntry>();
            });
        }

        /// <summary>
        /// The Initialized flag is set before table creation is awaited, so a concurrent caller can
        /// receive the connection before the table exists.
        /// </summary>
        private async Task<SQLiteAsyncConnection> GetConnection()
        {
            var conn = _connectionProvider.GetConnection();
            if (!conn.Initialized)
            {
                conn.Initialized = true;
                await InitializeConnection(conn.Connection);
            }

            return conn.Connection;
        }

        public async Task AddAppLog(LogEntry appLog)
        {
            (await GetConnection())?.InsertAsync(appLog);
        }

        public async Task DeleteAllAppLogs()
        {
            var connection = await GetConnection();
            if (connection == null)
            {
                return;
            }

            await connection.RunInTransactionAsync(c =>
            {
                c?.DeleteAll<LogEntry>();
            });
        }

        public async Task DeleteAppLogs(TimeSpan timeSpan)
        {
            var connection = await GetConnection();
            if (connection == null)
            {
                return;
            }

            var oldestDateAllowed = DateTime.UtcNow - timeSpan;
            await connection.RunInTransactionAsync(obj =>
            {
                // Timestamps are parsed as stored text in the "MM/dd/yyyy hh:mm:ss.fff tt"
                // invariant format, for example "03/04/2021 01:05:09.250 PM".
                obj.Table<LogEntry>().Where(al =>
                    DateTime.ParseExact(al.Timestamp, "MM/dd/yyyy hh:mm:ss.fff tt", System.Globalization.CultureInfo.InvariantCulture)
                    < oldestDateAllowed);
            });
        }

        public async Task<List<LogEntry>> GetAllAppLogs()
        {
            var connection = await GetConnection();
            if (connection == null)
            {
                return new List<LogEntry>();
            }

            return await connection.Table<LogEntry>().ToListAsync();
        }

        public async Task<List<LogEntry>> GetLatestAppLogs(int count)
        {
            var connection = await GetConnection();
            if (connection == null)
            {
                return new List<LogEntry>();
            }

            // This orders by the timestamp string, so rows compare as text and not as dates. With
            // that format, the month comes first, so a December entry sorts above a January entry
            // of the next year.
            return await connection.Table<LogEntry>()
                .OrderByDescending(al => al.Timestamp).Take(count)?.ToListAsync() ?? new List<LogEntry>();
        }
    }
}
