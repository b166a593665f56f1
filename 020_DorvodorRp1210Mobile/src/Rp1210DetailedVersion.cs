namespace Dorvodor.Rp1210.Mobile
{
#region Rp1210DetailedVersion class

    /// <summary>
    /// Simple structure to hold the detailed version information.
    /// </summary>
    public class Rp1210DetailedVersion
    {
        /// <summary>
        /// Gets the API Version.
        /// </summary>
        public string ApiVersion { get; internal set; }

        /// <summary>
        /// Gets the DLL version.
        /// </summary>
        public string DllVersion { get; internal set; }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        public string FirmwareVersion { get; internal set; }
    }

#endregion
}
