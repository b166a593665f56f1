namespace Dorvodor.Rp1210.Mobile
{
    using System;

    /// <summary>
    /// Represents a device beacon received during a device scan operation.
    /// </summary>
    public class DeviceBeacon
    {
        #region Fields

        /// <summary>
        /// Backing field so that every assignment of DiscoveryString also recomputes IsWireless and
        /// IsBluetooth in one place.
        /// </summary>
        private string discoveryString;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceBeacon"/> class.
        /// </summary>
        /// <param name="uniqueId">
        /// The unique ID of the device.
        /// </param>
        /// <param name="status">
        /// The HostConnected status of the device contained in the beacon data.
        /// </param>
        /// <param name="discoveryString">
        /// The string to provide in the RP1210_ClientConnect protocol string to select this device.
        /// </param>
        public DeviceBeacon(string uniqueId, byte status, string discoveryString)
        {
            this.UniqueId = uniqueId;
            // A zero status means the device is available; any non-zero status marks it as taken.
            this.IsAvailable = !Convert.ToBoolean(status);
            this.DiscoveryString = discoveryString;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the string to provide in the RP1210_ClientConnect protocol string to select this device.
        /// </summary>
        public string DiscoveryString
        {
            get
            {
                return this.discoveryString;
            }

            private set
            {
                this.discoveryString = value;

                if (this.discoveryString != null)
                {
                    // A dot in the discovery string is read as an IP address, so the device counts
                    // as wireless; anything else counts as Bluetooth.
                    this.IsWireless = this.discoveryString.Contains(".");
                    this.IsBluetooth = !this.IsWireless;
                }
                else
                {
                    // With no discovery string the transport is unknown, so both flags are cleared
                    // rather than defaulting to Bluetooth.
                    this.IsBluetooth = false;
                    this.IsWireless = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is available to be connected to.
        /// </summary>
        public bool IsAvailable { get; private set; }

        /// <summary>
        /// Gets the unique ID of the device.
        /// </summary>
        public string UniqueId { get; private set; }

        /// <summary>
        /// Gets a value indiciating if this device is a Bluetooth device.
        /// </summary>
        public bool IsBluetooth { get; private set; }

        /// <summary>
        /// Gets a value indiciating if this device is a wireless device.
        /// </summary>
        public bool IsWireless { get; private set; }

        #endregion
    }
}
