/*
 * Builds a log report capped by a character count and deletes old logs.
 */
using System.Threading.Tasks;

namespace Express.Services
{
    public interface ILogReportingService
    {
        Task<string> GetLogReport(uint maximumCharacterCount);

        void DeleteOldLogs();
    }
}
