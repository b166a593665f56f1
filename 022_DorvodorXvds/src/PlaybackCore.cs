namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enumeration representing the message state in the playback file.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// No more messages.
        /// </summary>
        None = 0,


        /// <summary>
        /// There is another datapoint message to be retreived from a playback.
        /// </summary>
        Datapoint,


        /// <summary>
        /// There is another fault code message to be retreived from a playback.
        /// </summary>
        FaultCode
    }


    /// <summary>
    /// Playback status received event handler.
    /// </summary>
    public delegate void PlaybackStatusReceivedEventHandler(object sender, PlaybackStatusReceivedEventArgs e);
}
