/*
 * Holds one log entry as a SQLite table row with an auto-incremented id, type, message, action,
 * reference info and date.
 */
using SQLite;
using System;

namespace galratro.application
{
    public class AppLog
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public String type { get; set; }
        public String message { get; set; }
        public String action { get; set; }
        public String referenceInfo { get; set; }
        public DateTime date { get; set; }
    }
}
