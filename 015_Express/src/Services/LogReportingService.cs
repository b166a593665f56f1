/*
 * Builds a plain-text report from the latest app log entries, prefixed with the device id when
 * there is one and cut to a length the caller gives, and removes log entries older than a
 * configured age. Both operations hand the storage work to the database logger service.
 */
namespace Express.Services
{
    using System.Linq;
    using System.Threading.Tasks;
    using Express.Configuration;
    using Express.Extensions;
    using Express.Models;
    using Express.Services.Data;
    using Express.Services.Persistence;

    /// <inheritdoc />
    public class LogReportingService : ILogReportingService
    {
        private readonly IDatabaseLoggerService _dataLoggerService;
        private readonly IDeviceIdService _deviceIdService;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogReportingService" /> class.
        /// </summary>
        /// <param name="dataLoggerService">The data logger service.</param>
        /// <param name="deviceIdService">The device identifier service.</param>
        public LogReportingService(IDatabaseLoggerService dataLoggerService, IDeviceIdService deviceIdService)
        {
            _dataLoggerService = dataLoggerService;
            _deviceIdService = deviceIdService;
        }

        /// <inheritdoc />
        public async Task<string> GetLogReport(uint maximumCharacterCount)
        {
            // Fetches at most the configured number of entries, in whatever order the logger
            // service returns them.
            var appLog = await _dataLoggerService.GetLatestAppLogs(LogReportingConfigurationConstants.MaximumNumberOfLogEntries);
            var logs = appLog.Select(al => al.ToString());
            // Entries are separated by single newlines, with no newline after the last one.
            var logReport = string.Join("\n", logs);

            var logPrefix = string.Empty;

            // The prefix is added only for a non-empty id, and the id is read a second time to
            // build it.
            if (!_deviceIdService.GetOrGenerateDeviceId().IsNullOrEmpty())
            {
                logPrefix = "Device Id: " + _deviceIdService.GetOrGenerateDeviceId() + "\n";
            }

            logPrefix += logReport;
            // The prefix counts toward the limit and stays first, so log text is cut from the end.
            // For example, a limit of 10 on a 25-character text keeps the first 10 characters, and
            // a limit of 0 returns an empty string.
            logPrefix = logPrefix.Substring(0, (int)System.Math.Min(maximumCharacterCount, logPrefix.Length));
            return logPrefix;
        }

        /// <inheritdoc />
        public void DeleteOldLogs()
        {
            var maxAgeSeconds = LogReportingConfigurationConstants.DiscardedLogAgeInSeconds;
            // The hours and minutes arguments are zero, so the whole age is given in seconds. A
            // value above 59 is carried into larger units, so 86400 gives one day.
            var maxAge = new System.TimeSpan(0, 0, maxAgeSeconds);
            _dataLoggerService.DeleteAppLogs(maxAge);
        }
    }
}
