/*
 * Declares the same five log operations as IDatabaseLoggerService, with identical signatures: add,
 * delete all, delete by time span, get all and get latest.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Express.Models;

namespace Express.Services.Persistence
{
    public interface ILoggerDatabaseService
    {
        Task AddAppLog(LogEntry appLog);

        Task DeleteAllAppLogs();

        Task DeleteAppLogs(TimeSpan timeSpan);

        Task<List<LogEntry>> GetAllAppLogs();

        Task<List<LogEntry>> GetLatestAppLogs(int count);
    }
}
