/*
 * Turns each Serilog event into a LogEntry holding a text timestamp, the rendered message and the
 * level name, then hands it to the database logger service, which stores it.
 */
using Express.Models;
using Express.Services.Persistence;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Express.Services
{
    public class SQLiteSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;
        private readonly IDatabaseLoggerService _dataLoggerService;

        public SQLiteSink(IDatabaseLoggerService dataLoggerService, IFormatProvider formatProvider = null)
        {
            _formatProvider = formatProvider;
            _dataLoggerService = dataLoggerService;
        }

        public void Emit(LogEvent logEvent)
        {
            var log = LogEventToAppLog(logEvent, _formatProvider);

            // When no logger service was supplied, the entry is still built but then dropped.
            _dataLoggerService?.AddAppLog(log);
        }

        private static LogEntry LogEventToAppLog(LogEvent logEvent, IFormatProvider formatProvider)
        {
            // The timestamp is UTC in 12-hour form with milliseconds and the current culture's
            // AM/PM designator, so 14:05:09.123 UTC gives hours 02 and PM.
            return new LogEntry
            {
                Timestamp = logEvent.Timestamp.UtcDateTime.ToString($"MM/dd/yyyy hh:mm:ss.fff tt"), //ISO strings are not supported for localization
                Message = logEvent.RenderMessage(formatProvider),
                Severity = logEvent.Level.ToString()
            };
        }
    }
}
