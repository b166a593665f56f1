/*
 * SQLite row for a text log line with three required columns. ToString renders it as "[Timestamp]
 * Severity: Message", for example "[t] Error: m".
 */
using SQLite;

namespace Express.Models
{
    public class LogEntry
    {
        [NotNull]
        public string Timestamp { get; set; }

        [NotNull]
        public string Message { get; set; }
        
        [NotNull]
        public string Severity { get; set; }

        public override string ToString()
        {
            return $"[{Timestamp}] {Severity}: {Message}";
        }
    }
}
