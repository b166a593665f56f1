namespace Dorvodor.Rp1210Api
{
    /// <summary>
    /// Error codes of the RP1210 API (the driver's codes keep their RP1210 values) and of this
    /// host layer (the API_ codes, raised while reading the INI files).
    /// </summary>
    public enum RP1210ErrorCodes : short
    {
        NO_ERRORS = 0,

        ERR_MESSAGE_NOT_SENT = 159,

        API_RP1210_INI_NOT_FOUND = 1000,

        API_NO_VENDORS_FOUND = 1001,

        API_VENDOR_INI_FILE_NOT_FOUND = 1002,

        API_VENDOR_INI_ENTRY_NOT_FOUND = 1003,

        API_NO_PROTOCOLS_FOUND = 1004,

        API_VENDOR_DLL_NOT_LOADED = 1005,

        DEVICES_DOT_INI_FILE_NOT_READ = 1006,
    }
}
