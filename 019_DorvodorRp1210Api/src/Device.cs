namespace Dorvodor.Rp1210Api
{
    /// <summary>
    /// The supported device class.
    /// <para />
    /// Contains the device identification number and description.
    /// </summary>
    /// <remarks>
    /// Constructor.
    /// </remarks>
    /// <param name="deviceId">
    /// Device identification number.
    /// </param>
    /// <param name="description">
    /// Device description.
    /// </param>
    /// <param name="vendor">
    /// The associated vendor.
    /// </param>
    /// <param name="protocols">
    /// The associated protocols.
    /// </param>
    public class Device
    {
        /// <summary>
        /// Device identification number.
        /// </summary>
        private ushort deviceId;

        /// <summary>
        /// Device description text.
        /// </summary>
        private string description;

        /// <summary>
        /// The associated vendor.
        /// </summary>
        private Vendor vendor;

        /// <summary>
        /// The associated protocol list.
        /// </summary>
        private Protocol[] protocols;

        public Device(ushort deviceId, string description, Vendor vendor, Protocol[] protocols)
        {
            this.deviceId = deviceId;
            this.description = description;
            this.vendor = vendor;
            // Assigned through the property so the incoming array is copied rather than kept by
            // reference.
            this.ProtocolList = protocols;
        }

        /// <summary>
        /// Gets deviceid.
        /// </summary>
        public ushort DeviceID
        {
            get
            {
                return this.deviceId;
            }
        }

        /// <summary>
        /// Gets the device description.
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Gets the device vendor.
        /// </summary>
        public Vendor Vendor
        {
            get
            {
                return this.vendor;
            }
        }

        /// <summary>
        /// Gets or sets the device supported protocol list.
        /// </summary>
        public Protocol[] ProtocolList
        {
            get
            {
                // Returns the internal array itself, so a caller can change its elements in place.
                return this.protocols;
            }

            set
            {
                if (value != null)
                {
                    // The array is cloned so later changes to the caller's array do not alter this
                    // device, but the Protocol objects inside are shared.
                    protocols = (Protocol[])value.Clone();
                }
                else
                {
                    protocols = null;
                }
            }
        }

        /// <summary>
        /// Updates the ToString() method with the current description.
        /// </summary>
        /// <returns>The device description.</returns>
        public override string ToString()
        {
            return this.description;
        }
    }
}
