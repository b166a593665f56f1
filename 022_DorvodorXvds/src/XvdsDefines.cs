namespace Dorvodor.Xvds
{
    /// <summary>
    /// Values shared with the native engine.
    /// </summary>
    public static class XvdsDefines
    {
        /// <summary>
        /// The status an engine call returns on success.
        /// </summary>
        public const short OkXvds = (short)XvdsResult.OK;
    }
}
