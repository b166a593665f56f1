namespace Dorvodor.Xvds
{
    /// <summary>
    /// Provides logging using the XVDS logging facilities.
    /// </summary>
    public static class XvdsLogger
    {
        /// <summary>
        /// Static state mirrors the single process-wide log file; it is not synchronized across
        /// threads.
        /// </summary>
        private static string _filename;
        private static int _maxFileSize;
        private static LogAuthor[] _authors;
        private static bool _loggingStarted;

        /// <summary>
        /// Gets the authors that are being logged.
        /// </summary>
        public static LogAuthor[] Authors
        {
            get { return _authors; }
        }

        /// <summary>
        /// Gets the filename in which XVDS log messages are stored.
        /// </summary>
        public static string Filename
        {
            get { return _filename; }
        }

        /// <summary>
        /// Gets a value indicating if logging has started.
        /// </summary>
        public static bool LoggingStarted
        {
            get { return _loggingStarted; }
        }

        /// <summary>
        /// Gets the maximum size (in bytes) of XVDS log file.
        /// </summary>
        public static int MaxFileSize
        {
            get { return _maxFileSize; }
        }

        /// <summary>
        /// Starts logging of XVDS messages.
        /// </summary>
        /// <param name="filename">Filename in which to write the log entries.</param>
        /// <param name="maxFileSize">Maximum size of log file.</param>
        /// <param name="authors">Authors of log entries to include in log file.</param>
        /// <param name="options">Options for writing log file.</param>
        public static void Start(string filename, int maxFileSize, LogAuthor[] authors, LogFileOptions options)
        {
            var result = XvdsApiWin.WI_StartSingleFileLogging(filename, maxFileSize, options);
            if (result != (short)XvdsResult.OK)
            {
                // Error starting XVDS logging
                throw new XvdsException(result);
            }

            // State is recorded as soon as the file is open, so if setting the authors fails
            // below, LoggingStarted is still true.
            _filename = filename;
            _maxFileSize = maxFileSize;
            _authors = authors;
            _loggingStarted = true;

            // Set logging authors
            result = XvdsApiWin.WI_SetLoggedAuthors(authors, authors.Length);
            if (result != (short)XvdsResult.OK)
            {
                // Error setting logging authors
                throw new XvdsException(result);
            }
        }

        /// <summary>
        /// Stops logging of XVDS messages.
        /// </summary>
        public static void Stop()
        {
            var result = XvdsApiWin.WI_StopSingleFileLogging();
            if (result != (short)XvdsResult.OK)
            {
                // Error stopping XVDS logging
                throw new XvdsException(result);
            }

            // State is cleared only after a successful stop; if the stop fails, the previous
            // values are kept.
            _loggingStarted = false;
            _filename = null;
            _maxFileSize = 0;
            _authors = null;
        }

        /// <summary>
        /// Writes an informational message to the log.
        /// </summary>
        /// <param name="message">Log message.</param>
        /// <param name="author">Author of log entry.</param>
        public static void Write(string message, LogAuthor author)
        {
            Write(message, author, LogSeverity.InfoStatus, LogEntryOptions.None);
        }

        /// <summary>
        /// Writes a message to the log with the specified severity.
        /// </summary>
        /// <param name="message">Log message.</param>
        /// <param name="author">Author of log entry.</param>
        /// <param name="severity">Severity of log entry.</param>
        public static void Write(string message, LogAuthor author, LogSeverity severity)
        {
            Write(message, author, severity, LogEntryOptions.None);
        }

        /// <summary>
        /// Writes a message to the log with the specified severity and options.
        /// </summary>
        /// <param name="message">Log message.</param>
        /// <param name="author">Author of log entry.</param>
        /// <param name="severity">Severity of log entry.</param>
        /// <param name="options">Options for writing log entry.</param>
        public static void Write(string message, LogAuthor author, LogSeverity severity, LogEntryOptions options)
        {
            // Every write failure throws XvdsException, including writes made before Start has
            // been called, if the interface rejects them.
            var result = XvdsApiWin.WI_WriteMsgToLog(0, severity, options, author, message);
            if (result != (short)XvdsResult.OK)
            {
                // Error writing log entry
                throw new XvdsException(result);
            }
        }
    }
}
