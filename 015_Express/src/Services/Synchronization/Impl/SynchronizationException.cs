using System;

namespace Express.Services.Synchronization.Impl
{
    ///<summary>
    /// Represents an exception happened during data synchronization
    ///</summary>
    public class SynchronizationException : Exception
    {
        /// <summary>
        /// Thrown on a non-conflict HTTP failure to stop the sync loop.
        /// </summary>
        public SynchronizationException(string message) : base(message)
        {
        }
    }
}
