/*
 * Adds application log entries and reads back either all of them or a given number of the latest.
 * It deletes either all entries or those selected by a time span.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Express.Models;

namespace Express.Services.Persistence
{
    public interface IDatabaseLoggerService
    {
        Task AddAppLog(LogEntry appLog);

        Task DeleteAllAppLogs();

        Task DeleteAppLogs(TimeSpan timeSpan);

        Task<List<LogEntry>> GetAllAppLogs();

        Task<List<LogEntry>> GetLatestAppLogs(int count);
    }
}
