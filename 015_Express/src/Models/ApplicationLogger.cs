/*
 * SQLite row describing one logged exception: its level, friendly and user messages, caller
 * member, line and file, exception and inner-exception messages and stack traces, and the app
 * version and platform.
 */
using System;
using Express.Models.Enums;
using SQLite;

namespace Express.Models
{
    public class ApplicationLogger
    {
        /// <summary>
        /// The Guid key has no AutoIncrement, so the caller assigns Id before the row is inserted.
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }
        public ExceptionLevel ExceptionLevel { get; set; }
        /// <summary>
        /// Defaults to UTC at the moment the object is constructed, not when the row is written.
        /// </summary>
        public DateTime LogTme { get; set; } = DateTime.UtcNow;
        public string FriendlyMessage { get; set; }
        public string UserMessage { get; set; }
        public string CallerMember { get; set; }
        public int CallerLinerNumber { get; set; }
        public string CallerFilePath { get; set; }
        public string InternalExceptionMessage { get; set; }
        public string ExceptionMessage { get; set; }
        public string InternalExceptionStacktraceMessage { get; set; }
        public string ExceptionStacktraceMessage { get; set; }
        public string ApplicationVersion { get; set; }
        public string ApplicationPlatform { get; set; }
    }
}
