/*
 * Stores and queries LogEntry rows in a SQLite database reached through the debug connection
 * provider. Every public method first goes through GetConnection, which creates the LogEntry table
 * the first time a cached connection is used. Timestamps are stored as text, so age filtering and
 * newest-first ordering load every row and parse its Timestamp in memory with ParseTimestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Models;
using SQLite;

namespace Express.Services.Persistence
{
    public class SqLiteLoggerDatabaseService : ILoggerDatabaseService
    {
        private readonly IDebugDatabaseConnectionProvider _connectionProvider;

        public SqLiteLoggerDatabaseService(IDebugDatabaseConnectionProvider connectionProvider)
        {
            _connectionProvider = connectionProvider;
        }

        /// <summary>
        /// CreateTable leaves the rows of an existing table in place, so running this again does
        /// not lose logs.
        /// </summary>
        private async Task InitializeConnection(SQLiteAsyncConnection asyncConnection)
        {
            await asyncConnection.RunInTransactionAsync(c =>
            {
                c.CreateTable<LogEntry>();
            });
        }

        /// <summary>
        /// The Initialized flag is set only after table creation has completed, so a concurrent caller
        /// also creates the table before using the connection.
        /// </summary>
        private async Task<SQLiteAsyncConnection> GetConnection()
        {
            // Initialized lives on the cached connection object, so the table is set up once per
            // environment connection, not once per service instance.
            var conn = _connectionProvider.GetConnection();
            if (!conn.Initialized)
            {
                await InitializeConnection(conn.Connection);
                conn.Initialized = true;
            }

            return conn.Connection;
        }

        /// <summary>
        /// The null-conditional skips the insert when no connection comes back.
        /// </summary>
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

        /// <summary>
        /// Example: with a seven-day span at noon UTC on the 10th, rows timestamped before noon on
        /// the 3rd are deleted. All rows are read into memory first, and a timestamp that fails to
        /// parse throws out of the transaction body.
        /// </summary>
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
                // format of the current culture, as SQLiteSink writes them, for example
                // "03/04/2021 01:05:09.250 PM".
                foreach (var oldLog in obj.Table<LogEntry>().ToList().Where(al => ParseTimestamp(al.Timestamp) < oldestDateAllowed))
                {
                    obj.Delete(oldLog);
                }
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

        /// <summary>
        /// A count larger than the number of rows returns every row; a count of zero or less
        /// returns an empty list.
        /// </summary>
        public async Task<List<LogEntry>> GetLatestAppLogs(int count)
        {
            var connection = await GetConnection();
            if (connection == null)
            {
                return new List<LogEntry>();
            }

            // The timestamp strings are parsed, so rows are ordered as dates and not as text.
            var logs = await connection.Table<LogEntry>().ToListAsync() ?? new List<LogEntry>();
            return logs.OrderByDescending(al => ParseTimestamp(al.Timestamp)).Take(count).ToList();
        }

        /// <summary>
        /// ParseExact throws on null or on text that does not match the pattern. The hh and tt
        /// parts read a 12-hour clock, so 01:05 PM parses as 13:05.
        /// </summary>
        private static DateTime ParseTimestamp(string timestamp)
        {
            return DateTime.ParseExact(timestamp, "MM/dd/yyyy hh:mm:ss.fff tt", System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
