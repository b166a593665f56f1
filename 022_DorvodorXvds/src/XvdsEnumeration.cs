using System;

namespace Dorvodor.Xvds
{
    /*
     *  Dorvodor Common Enums 
     */
    public enum AutoIdScanMode : short
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// The AUTO device scanning method automatically determines the device to be used by checking for devices from manufacturer 1, 
        /// then manufacturer 2, etc.
        /// </summary>
        Auto = 1,

        /// <summary>
        /// This device scan mode presents a user interface dialog. The user can then select the device 
        /// manufacturer and communications protocol to be used. Click OK in the Device selection dialog 
        /// to save these choices for subsequent calls. By default, these choices will be persisted to the 
        /// applicationl data folder.
        /// </summary>
        Manual = 2,

        /// <summary>
        /// Uses the NSC or NXV1000 in PC Simulation mode. If an NSC/NXV1000 is not connected to 
        /// the PC via USB, you will not be able to use this scan mode if demo mode is disabled.
        /// </summary>
        Demo = 4,
        /// <summary>
        /// The values are powers of two, so scan modes can be tested bit by bit even though the
        /// enum has no Flags attribute.
        /// </summary>
        Lmt = 8,

        /// <summary>
        /// ActaKom HMMWV J1587 scan method requires that you select the HMMWV scan mode.
        /// HMMWV J1939 scan method requires that you select Normal or Auto scan mode.
        /// </summary>
        Hmmwv = 16,
        /// <summary>
        /// This bit value (32) must match what the native scan mode API expects. Renumbering breaks
        /// interop.
        /// </summary>
        OBDII = 32,

        /// <summary>
        /// Chrysler Auto scan method requires that you select the "ChrysAuto" scan mode when calling the XvdsFdServiceAPI::XvdsSetCurrentScanMode API
        /// </summary>
        Chrysler = 64,

        /// <summary>
        /// DPF Regen scan method requires that you select the "DPF Regen" scan mode when calling the XvdsFdServiceAPI::XvdsSetCurrentScanMode API
        /// </summary>
        DpfRegen = 128,

        /// <summary>
        /// ISUZU IDSS Auto scan method requires that you select the "Isuzu" scan mode when calling the XvdsFdServiceAPI::XvdsSetCurrentScanMode API
        /// </summary>
        Isuzu = 256,

        /// <summary>
        /// JCB auto-detect scan method requires that you select the "JCB" scan mode when calling the XvdsFdServiceAPI::XvdsSetCurrentScanMode API
        /// </summary>
        Jcb = 512,

        /// <summary>
        /// John Deere auto-detect scan method requires that you select the "John Deere" scan mode when calling the XvdsFdServiceAPI::XvdsSetCurrentScanMode API
        /// This scan method detects John Deere Level I(OBDII), II (proprietary), and UDC( 3.0) vehicles.
        /// </summary>
        Deere = 1024,

        /// <summary>
        /// Used by FFM
        /// </summary>
        TorlalorFfm = 2048,

        /// <summary>
        /// The scans AutoIdLite runs itself (J1939 only, or J1939 and J1587 together) and the
        /// ways the app asks for them; they are not passed to the native scan mode API.
        /// </summary>
        J1939 = 4096,

        J1587AndJ1939 = 8192,

        ManufacturerIdentification = 16384,

        RequestBroadcast = 12288,

        /// <summary>
        /// The app's scan (ScanVehicleService): another name of the manufacturer-identification scan,
        /// which asks the engine for its component id (AutoIdLite makes a CMMNS engine a Torlalor item).
        /// </summary>
        UsingBroadcastLoop = ManufacturerIdentification
    }

    /// <summary>
    /// Battery status for use with the PowerNotificationCallback
    /// </summary>
    [Flags]
    public enum BatteryStatus : short
    {
        /// <summary>
        /// Defaults to true for L10/NXV1000; the device has sufficient voltage.
        /// </summary>
        High = 0x01,

        /// <summary>
        /// Device is low on power and more power is needed.
        /// </summary>
        Low = 0x02,

        /// <summary>
        /// Unused; defaults to false for L10/NXV1000.
        /// </summary>
        Critical = 0x04,

        /// <summary>
        /// Device has USB power but battery doesn't need charging.
        /// </summary>
        Charging = 0x08,

        /// <summary>
        /// An external battery may be required, or the device may be operating
        /// on USB power.
        /// </summary>
        NoBattery = 0x80,

        /// <summary>
        /// Battery is charging and high.
        /// </summary>
        HighAndCharging = High | Charging,

        /// <summary>
        /// Battery is charging and low.
        /// </summary>
        LowAndCharging = Low | Charging,

        /// <summary>
        /// To retain backwards API compatibility with 1.1, this flag still exists
        /// but isn't used; callers expecting critical and charging should also 
        /// check for LowAndCharging.
        /// 
        /// Defaults to true for L10/NXV1000; the device has sufficient voltage.
        /// </summary>
        CriticalAndCharging = Critical | Charging,

        /// <summary>
        /// Unknown status.
        /// </summary>
        Unknown = 0xFF
    }

    /// <summary>
    /// The members are implicitly numbered 0 and 1.
    /// </summary>
    public enum BookmarkType
    {
        /// <summary>
        /// User created a bookmark
        /// </summary>
        UserInitiated,
        /// <summary>
        /// A fault occurred and the inital auto bookmark is being created
        /// </summary>
        FaultOccurrence
    }

    /// <summary>
    /// Enum declaring the internal 32-bit float datatype to requested by the calling
    /// application. XvdsDataTypes enum and XvdsEditRequestedDatatype.
    /// </summary>
    [Flags]
    public enum DatapointAttributes : int
    {
        /// <summary>
        /// 0 requests no attributes. Testing with HasFlag(None) is always true.
        /// </summary>
        None            = 0x00000000, // /*!< No attributes at all. Use this to suppress the return of ANY information. */
                                      /// <summary>
        /// This is the Value of the datapoint, in the units of the primary language as defined in the msg_enu.ini file.
        /// This is equivalent to the unused DI_DATA datatype.
        /// </summary>
        Value           = 0x00000001,

        /// <summary>
        /// Value and Units combine into ValueWithUnits (0x3).
        /// </summary>
        Units           = 0x00000002, // /*!< This is the Value bits and associated units in text format, in the units of the primary language as defined in the msg_enu.ini file. */
                                      /// <summary>
        /// This is the Minimum dynamic value of the datapoint measured in the Primary language units (as defined in the msg_enu.ini file).
        /// </summary>
        MinEnglishValue = 0x00000004,

        /// <summary>
        /// This is the Maximum dynamic value of the datapoint measured in the Primary language units (as defined in the msg_enu.ini file).
        /// </summary>
        MaxEnglishValue = 0x00000008,

        /// <summary>
        /// This is the Minimum dynamic value of the datapoint measured in the Metric units (as defined in the msg_met.ini file).
        /// </summary>
        MinMetricValue  = 0x00000010,

        /// <summary>
        /// This is the Maximum dynamic value of the datapoint measured in the Metric units (as defined in the msg_met.ini file).
        /// </summary>
        MaxMetricValue  = 0x00000020,
        /// <summary>
        /// ReadAccessLevel and WriteAccessLevel combine into AccessLevels (0x40 | 0x80 = 0xC0).
        /// </summary>
        ReadAccessLevel = 0x00000040, // /*!< This is the minimum security value the client must have in order to read the current value of a datapoint. */
        WriteAccessLevel = 0x00000080, // /*!< This is the minimum security value the client must have in order to write a new value to the ECM. */
        /// <summary>
        /// Each attribute owns one bit, so requests are ORed together, e.g. EnglishValue |
        /// MetricValue = 0x3000.
        /// </summary>
        ReferenceUrl    = 0x00000100, // /*!< This is a URL reference provided by the ECM designer that is typically used by service technicians. It can be displayed in a browser control or opened using the Windows ShellExecute library function. */

        /// <summary>
        /// This is the Units textual display string of the datapoint expressed in the Primary language units (as defined in the msg_enu.ini file)
        /// </summary>
        EnglishUnits    = 0x00000200,

        /// <summary>
        /// This is the Units textual display string of the datapoint expressed in the Metric units (as defined in the msg_met.ini file)
        /// </summary>
        MetricUnits     = 0x00000400,

        /// <summary>
        /// This is the Units textual display string of the datapoint expressed in the Alternate language units (as
        /// defined in the msg_alt.ini file)
        /// </summary>
        AlternateUnits  = 0x00000800,

        /// <summary>
        /// This is the Value (floating point number) of the datapoint in Primary language units (as defined in the msg_enu.ini file)
        /// </summary>
        EnglishValue    = 0x00001000,

        /// <summary>
        /// This is the Value (floating point number) of the datapoint in Metric units (as defined in the msg_met.ini file)
        /// </summary>
        MetricValue     = 0x00002000,

        /// <summary>
        /// This is the value (floating point number) of the datapoint in Alternate language units (as defined in the msg_alt.ini file)
        /// </summary>
        AlternateValue  = 0x00004000,
        /// <summary>
        /// The upper single bits continue the sequence: 0x8000, 0x10000, 0x20000.
        /// </summary>
        ReadOnly        = 0x00008000, // /*!< Indicates that the datapoint is [Read Only].  The user's configuration file calibration (programming) tool can use this to determine which features to enable in the user interface. */
        OemTag          = 0x00010000, // /*!< Informative attribute. This is the programmer-definable string with MAX__OEM_TAG_LENGTH characters used to link this datapoint to external information.  By default this string is empty. */
        Udi             = 0x00020000, // /*!< Informative attribute. This is the NXVDS-assigned module-universally unique identifier. */

        /// <summary>
        /// Equivalent to Value(0x00000001) + Units(0x00000002) datatypes
        /// </summary>
        ValueWithUnits        = 0x00000003,

        /// <summary>
        /// Equivalent to ReadAccessLevel(0x00000040) + WriteAccessLevel(0x00000080)
        /// </summary>
        AccessLevels    = 0x000000C0,
    }

    /// <summary>
    /// Enum declaring the data type to send to XvdsGetDescription
    /// </summary>
    public enum DescriptionType
    {
        /// <summary>
        /// Requests a short description.
        /// </summary>
        Short,

        /// <summary>
        /// Requests a long description.
        /// </summary>
        Long,

        /// <summary>
        /// Requests the alternate (Alt or FMI) description.
        /// </summary>
        Alternate,
    }

#if false // PowerSource stands twice; the copy built is the one in PowerCore.cs
    /// <summary>
    /// The implicit values are 0, 1 and 2, in this order. Reordering the members changes what
    /// native values map to.
    /// </summary>
    public enum PowerSource
    {
        /// <summary>
        /// OBDC
        /// </summary>
        ObdPowerSource,

        /// <summary>
        /// ExternalPower
        /// </summary>
        ExternalPowerSource,

        /// <summary>
        /// Intrinsic Power Source
        /// </summary>
        IntrinsicPowerSource
    }
#endif

    /// <summary>
    /// The explicit values match the short statusCode passed through the connection status
    /// callback.
    /// </summary>
    public enum ConnectionStatus : short
    {
        VehicleConnected = 0,
        VehicleDisconnected = 1,
        VehicleAppReconnectPassed = 2,
        VehicleAppReconnectFailed = 3,
    }

    /// <summary>
    /// These values start at 100 rather than 0, so a zero value is not a defined member.
    /// </summary>
    public enum FaultNotifySupport : int
    {
        FullSupport = 100,
        DtcTriggerSupport = 101,
        NoSupport = 102,
    }

    /// <summary>
    /// Individual capabilities are bits. AllBatch = 3 and AllIndividual = 12, so all support is 15.
    /// </summary>
    [Flags]
    public enum FaultClearingSupport : int
    {
        None = 0,
        BatchActive = 1,
        BatchInactive = 2,
        IndividualActive = 4,
        IndividualInactive = 8,
        AllBatch = 1 | 2,
        AllIndividual = 4 | 8
    }

    /// <summary>
    /// This is not a flags enum. All (0) is its own selector, not a union of the other two.
    /// </summary>
    public enum FaultType : int
    {
        All = 0,
        Cleared = 1,
        NotCleared = 2
    }

    /// <summary>
    /// The implicit values run from 0 to 4, with Success being 0.
    /// </summary>
    public enum ProductHardwareCommsCode : int
    {
        Success,
        ConnectFailure,
        ConnectOtherClientFailure,
        DisconnectFailure,
        FirmwarePackageLoadFailure
    }

    /// <summary>
    /// The implicit values run 0-20. Secondary states mirror primary ones at an offset of 10 after
    /// Initial, e.g. PrimaryConnected = 2 and SecondaryConnected = 12.
    /// </summary>
    public enum ProductHardwareState : int
    {
        Initial,
        PrimaryConnectInProgress,
        PrimaryConnected,
        PrimaryDisconnectInProgress,
        PrimaryDisconnected,
        PrimaryFirmwareInProgress,
        PrimaryConnectFailure,
        PrimaryConnectOtherClientFailure,
        PrimaryConnectNoAccess,
        PrimaryDisconnectFailure,
        PrimaryFirmwareFailure,
        SecondaryConnectInProgress,
        SecondaryConnected,
        SecondaryDisconnectInProgress,
        SecondaryDisconnected,
        SecondaryFirmwareInProgress,
        SecondaryConnectFailure,
        SecondaryConnectOtherClientFailure,
        SecondaryConnectNoAccess,
        SecondaryDisconnectFailure,
        SecondaryFirmwareFailure
    }

    /// <summary>
    /// Offline is 0 and Online is 1.
    /// </summary>
    public enum SavedSessionMode : int
    {
        Offline,
        Online
    }
}
