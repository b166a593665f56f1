namespace BLEApp
{
    /// <summary>
    /// Identifies a discovered device by connection, UDID and MAC address, all held as strings.
    /// </summary>
    public class BTDevice
    {
        //
        // Summary:
        //     Gets or sets the connection.
        //
        // Value:
        //     The connection.
        public string Connection { get; set; }
        //
        // Summary:
        //     Gets or sets the UDID.
        //
        // Value:
        //     The UDID.
        public string UDID { get; set; }
        //
        // Summary:
        //     Gets or sets the mac address.
        //
        // Value:
        //     The mac address.
        public string MacAddress { get; set; }
    }
}
