namespace Dorvodor.Rp1210.Mobile
{
    using System;

    /// <summary>
    /// Provides data for the <see cref="IRp1210Client.MessageReceived"/> event.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageReceivedEventArgs"/> class.
        /// </summary>
        /// <param name="message">
        /// The message data.
        /// </param>
        /// <param name="error">
        /// The error associated with the message.
        /// </param>
        public MessageReceivedEventArgs(byte[] message, int error)
        {
            // The array is stored as given, so the handler sees the caller's buffer and it can
            // change after the event returns.
            this.Message = message;
            // Holds the raw return code from the read: a positive byte count on success and a
            // negative value on error.
            this.Error = error;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the error associated with the message.
        /// </summary>
        public int Error { get; private set; }

        /// <summary>
        /// Gets the message data.
        /// </summary>
        public byte[] Message { get; private set; }

        #endregion
    }
}
