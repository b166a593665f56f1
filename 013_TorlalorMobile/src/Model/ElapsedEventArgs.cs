using System;

namespace Torlalor.Mobile.Model
{
    /// <summary>
    /// Provides data for timer events.
    /// </summary>
    public class ElapsedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElapsedEventArgs"/> class.
        /// </summary>
        /// <param name="signalTime">The time the event is called.</param>
        public ElapsedEventArgs(DateTime signalTime)
        {
            // Stored as given; no time zone conversion is applied.
            SignalTime = signalTime;
        }

        /// <summary>
        /// Gets the time the event is called.
        /// </summary>
        public DateTime SignalTime
        {
            get;
            private set;
        }
    }
}
