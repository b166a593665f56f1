using Express.Services;
using Express.Services.Persistence;
using Serilog.Configuration;

namespace Serilog
{
    public static class LoggerSinkConfigurationExtensions
    {
        /// <summary>
        /// Writes log events into the log database through the database logger service.
        /// </summary>
        public static LoggerConfiguration SQLite(this LoggerSinkConfiguration sinkConfiguration, IDatabaseLoggerService databaseLoggerService)
            => sinkConfiguration.Sink(new SQLiteSink(databaseLoggerService));
    }
}
