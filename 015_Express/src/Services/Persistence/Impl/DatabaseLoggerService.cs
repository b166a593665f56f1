/*
 * Exposes app log storage by forwarding each call unchanged to the injected ILoggerDatabaseService
 * and awaiting it. It adds no checks, caching or changes of its own.
 */
using Express.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Services.Persistence.Impl
{
    public class DatabaseLoggerService : IDatabaseLoggerService
    {
        private readonly ILoggerDatabaseService _databaseService;

        public DatabaseLoggerService(ILoggerDatabaseService databaseService)
        {
            _databaseService = databaseService;
        }

        public async Task AddAppLog(LogEntry appLog)
        {
            await _databaseService.AddAppLog(appLog);
        }

        public async Task DeleteAllAppLogs()
        {
            await _databaseService.DeleteAllAppLogs();
        }

        /// <summary>
        /// The time span is passed through as given; the database service decides which entries it
        /// selects.
        /// </summary>
        public async Task DeleteAppLogs(TimeSpan timeSpan)
        {
            await _databaseService.DeleteAppLogs(timeSpan);
        }

        public async Task<List<LogEntry>> GetAllAppLogs()
        {
            return await _databaseService.GetAllAppLogs();
        }

        public async Task<List<LogEntry>> GetLatestAppLogs(int count)
        {
            // count is passed through unchecked, so zero or negative values behave however the
            // database service handles them.
            return await _databaseService.GetLatestAppLogs(count);
        }
    }
}
