namespace Dorvodor.Rp1210.Mobile
{
#region FirmwareStatus struct

    /// <summary>
    /// Simple structure to hold the firmwares status.
    /// </summary>
    public struct Rp1210FirmwareStatus
    {
        /// <summary>
        /// The status.
        /// </summary>
        public FirmwareStatus Status;
        
        /// <summary>
        /// The update file's size.
        /// </summary>
        public uint FileSize;

        /// <summary>
        /// The current amount of data transfered for the firmware update.
        /// </summary>
        public uint FileCompleted;
    }

#endregion // FirmwareStatus struct

#region FirmwareStatus enum

    /// <summary>
    /// Defines the status of the firmware.
    /// </summary>
    public enum FirmwareStatus
    {
        /// <summary>
        /// Polls for the firmware update status.
        /// </summary>
        Query = 0,

        /// <summary>
        /// A firmware update is in progress.
        /// </summary>
        UpdateInProgress,

        /// <summary>
        /// The update finished
        /// </summary>
        UpdateFinished,

        /// <summary>
        /// The device is in sync with the driver's firmware.
        /// </summary>
        DeviceInSync,

        /// <summary>
        /// The device is using a firmware newer than the driver's firmware.
        /// </summary>
        DeviceNewer,

        /// <summary>
        /// The device is using a firmware older than the driver's firmware.
        /// </summary>
        DeviceOlder,

        /// <summary>
        /// Updates aren't supported on this device.
        /// </summary>
        UpdateNotSupported,

        /// <summary>
        /// The update process failed.
        /// </summary>
        UpdateFailed
    }

#endregion // enum FirmwareStatus
}
