/*
 * Pairs a database access level with the database service used for it, for the span of a using
 * block. Dispose only sets a flag and releases nothing, so the service outlives the context.
 */
using System;
using Express.Interfaces;

namespace Express
{
    public class DatabaseContext : IDatabaseContext
    {
        #region Fields
        private bool _disposed;
        #endregion

        #region Constructor
        public DatabaseContext(DatabaseAccess accessLevel, IDatabaseService databaseService)
        {
            AccessLevel = accessLevel;
            DatabaseService = databaseService;
        }
        #endregion

        #region Properties

        public DatabaseAccess AccessLevel { get; private set; }
        public IDatabaseService DatabaseService { get; set; }
        #endregion

        #region IDisposable

        /// <summary>
        /// Repeated calls are harmless: only the first call sets the flag, and nothing else
        /// happens.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }
        #endregion
    }
}
