namespace Dorvodor.Rp1210.Mobile
{
    using System;

    /// <summary>
    /// Provides data for the <see cref="IRp1210Client.MessageSent"/> event.
    /// </summary>
    public class MessageSentEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSentEventArgs"/> class.
        /// </summary>
        /// <param name="message">
        /// The message data.
        /// </param>
        /// <param name="error">
        /// The error associated with the message.
        /// </param>
        public MessageSentEventArgs(byte[] message, int error)
        {
            // The array is stored as given, not copied, so later changes by the caller show
            // through to handlers.
            this.Message = message;
            // Zero means the send succeeded; any other value is the error code from the send.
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
