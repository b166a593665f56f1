namespace BLEApp
{
    /// <summary>
    /// A struct, so copies do not share fields. Each field is a string and is null until set.
    /// </summary>
    public struct DeviceInfo
    {
        //
        // Summary:
        //     The manufacturer.
        public string Manufacturer;
        //
        // Summary:
        //     The model number.
        public string ModelNumber;
        //
        // Summary:
        //     The serial number.
        public string SerialNumber;
        //
        // Summary:
        //     The hardware revision.
        public string HardwareRevision;
        //
        // Summary:
        //     The firmware revision.
        public string FirmwareRevision;
        //
        // Summary:
        //     The software revision.
        public string SoftwareRevision;
        //
        // Summary:
        //     The system ID.
        public string SystemID;
    }
}
