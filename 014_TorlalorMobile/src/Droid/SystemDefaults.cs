namespace Dorvodor.Rp1210.Mobile.Defaults
{
    /// <summary>
    /// Platform defaults for talking to the native libraries.
    /// </summary>
    public static class SystemDefaults
    {
        /// <summary>
        /// The native libraries use 4-byte little-endian characters.
        /// </summary>
        public const string Utf32EncodingType = "utf-32";
    }
}
