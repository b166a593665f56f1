using System;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enumeration representing log severity.
    /// </summary>
    public enum LogSeverity : int
    {
        /// <summary>
        /// Unknown / Not used.
        /// </summary>
        Unknown = 0,


        /// <summary>
        /// Fatal error in the system that will cause the program to exit
        /// </summary>
        ErrorFatal = 1,


        /// <summary>
        /// Error in the system that will not cause the program to exit
        /// </summary>
        ErrorMajor = 2,


        /// <summary>
        /// Warning in the system that might inidcate a problem with the program
        /// </summary>
        ErrorWarning = 3, 


        /// <summary>
        /// Information that could help to track variables in the system
        /// </summary>
        InfoMajor = 4,


        /// <summary>
        /// Information about the current status of the system
        /// </summary>
        InfoStatus = 5, 


        /// <summary>
        /// Logging variables, at this level display "in" and "out" data both ways
        /// </summary>
        LogTrace = 6, 

        
        /// <summary>
        /// Debug messages
        /// </summary>
        LogDebug = 7,


        /// <summary>
        /// Debug messages
        /// </summary>
        LogDebug2 = 8,


        /// <summary>
        /// Debug messages
        /// </summary>
        LogDebug3 = 9
    }


    /// <summary>
    /// Enumeration representing logging author values.
    /// </summary>
    public enum LogAuthor
    {
        /// <summary>
        /// Unkown author / not set.
        /// </summary>
        Unknown = 0,


        /// <summary>
        /// Author values are not contiguous, so a new author needs an explicit value that does not
        /// clash with the existing ones.
        /// </summary>
        Gui = 19,


        /// <summary>
        /// This is hexadecimal, 0x1024 = 4132 decimal, not 1024.
        /// </summary>
        LogAuthor_AppExts = 0x1024,


        /// <summary>
        /// Decimal 1048602 (0x10001A). The next entry, 0x10002F, is 1048623.
        /// </summary>
        HDS = 0x10001A,


        HeavyDutyApps = 0x10002F
    }


    /// <summary>
    /// Enumeration representing log file types.
    /// </summary>
    internal enum LogFileType
    {
        /// <summary>
        /// The values are implicit, DataPoint = 0, FaultCode = 1 and FaultCodeOBD2 = 2, so
        /// inserting an entry renumbers the ones after it.
        /// </summary>
        DataPoint,

        
        FaultCode,

        
        FaultCodeOBD2
    }


    /// <summary>
    /// Enumeration representing log entry options.
    /// </summary>
    [FlagsAttribute]
    public enum LogEntryOptions
    {
        /// <summary>
        /// No options / not set.
        /// </summary>
        None = 0,

        /// <summary>
        /// Flushes the output file immediately, independent of the
        /// LogFileOptions::FlushAfterWrite option
        /// </summary>
        Flush = 1,


        /// <summary>
        /// Don't append a timestamp value
        /// </summary>
        UseTimestamp = 2
    }


    /// <summary>
    /// Enumeration representing log filer options.
    /// </summary>
    [FlagsAttribute]
    public enum LogFileOptions
    {
        /// <summary>
        /// No options / not set.
        /// </summary>
        None = 0,


        /// <summary>
        /// Start with a new, empty file
        /// </summary>
        Override = 1 << 0,

        /// <summary>
        /// Don't use a local buffer to speed up the inital storage
        /// </summary>
        Direct = 1 << 1,


        /// <summary>
        /// Copy everything to the console
        /// </summary>
        CopyConsole = 1 << 2,


        /// <summary>
        /// Stop writing to the file once it is over the max size
        /// </summary>
        StopAtMaxSize = 1 << 3,


        /// <summary>
        /// Save the file as binary - ignores LogEntryOption::UseTimestamp
        /// </summary>
        Binary = 1 << 4,


        /// <summary>
        /// Every log entry is immediately saved to the file, independant of
        /// LogEntryOptions::Flush
        /// </summary>
        FlushAfterWrite = 1 << 5,


        /// <summary>
        /// When starting the log manager, all text files in the folder with log
        /// files that are older than a specified number of hours are deleted
        /// </summary>
        PurgeOldLogsOnStartup = 1 << 6,


        /// <summary>
        /// Bit 7 (value 128) is the highest flag defined. Bits 0 to 7 combine freely, for example
        /// Override | FlushAfterWrite = 33.
        /// </summary>
        FixedSize = 1 << 7
    }


#if false // BatteryStatus stands twice; the copy built is the one in XvdsEnumeration.cs
    /// <summary>
    /// Enumeration representing the smart battery status/capacity identifiers.
    /// <para>There are different status bits that
    /// are available as always. Such as charging, fully charged, under low
    /// voltage threshold etc.</para>
    /// </summary>
    public enum BatteryStatus
    {
        /// <summary>
        /// Requested information is not available
        /// </summary>
        NotAvailable = 0,


        /// <summary>
        /// Battery is currently discharging
        /// </summary>
        Discharging = 1,


        /// <summary>
        /// Battery is currently charging and uses up to 50%
        /// of battery resources for charging
        /// </summary>
        ChargingAt50 = 2,


        /// <summary>
        /// Battery is currently charging and uses 50% - 75%
        /// of battery resources for charging
        /// </summary>
        ChargingAt5075 = 3,


        /// <summary>
        /// Battery is currently charging and uses more than 75%
        /// of battery resources for charging
        /// </summary>
        ChargingMoreThan75 = 4,


        /// <summary>
        /// Battery critical; charging to 50%
        /// </summary>
        ChargingCriticalTo50 = 5,


        /// <summary>
        /// Battery critical; charging to 50% - 75%
        /// </summary>
        ChargingCriticalTo5075 = 6,


        /// <summary>
        /// Battery critical; charging to 75% - 100%
        /// </summary>
        ChargingCriticalTo75100 = 7,


        /// <summary>
        /// Battery is fully charged
        /// </summary>
        FullyCharged = 0x80,


        /// <summary>
        /// Battery is discharging and low
        /// </summary>
        DischargingAndLow = 0xC0,
    }
#endif


    /// <summary>
    /// Power notification callback.
    /// </summary>
    public delegate void PowerNotificationCallback(
        IntPtr Param, // Value to identify where the request originated from
        PowerSource PowerSource, // Source of power giving to the machine
        BatteryStatus BatteryStatus, // Holds charging information about the battery
        int BatteryChargeValue);


    /// <summary>
    /// Enumeration representing datapoint notification types.
    /// </summary>
    [FlagsAttribute]
    public enum NotificationType
    {
        /// <summary>
        /// NewValue is 0, so it is not a separate bit. HasFlag(NewValue) is true for every value,
        /// so test for it by comparing the whole value with 0.
        /// </summary>
        NewValue = 0,


        /// <summary>
        /// ChangedValue, ErrorValue and ForceNotify are single bits (1, 2 and 4), so they can be
        /// combined, for example ChangedValue | ForceNotify = 5.
        /// </summary>
        ChangedValue = 1,


        ErrorValue = 2,


        ForceNotify = 4
    }


    /// <summary>
    /// Enumeration representing message reason identifiers.
    /// </summary>
    [FlagsAttribute]
    public enum ReasonIdentifiers
    {
        /// <summary>
        /// Severity codes occupy bits 12 to 14 as a number, not as independent bits. Question
        /// (0x3000) contains the bits of both Information and Warning, so HasFlag(Warning) is also
        /// true for a Question. Mask with 0x7000 and compare instead.
        /// </summary>
        Information = 0x1000,


        Warning = 0x2000,


        Question = 0x3000,


        Error = 0x4000,


        /// <summary>
        /// The value-type codes 1 to 3 share the low two bits. String (3) contains both Integer and
        /// Float, so mask with 0x3 and compare.
        /// </summary>
        Integer = 1,


        Float = 2,


        String = 3,


        /// <summary>
        /// Persist (0x10) and PersistStop (0x20) are single bits, separate from the type and button
        /// fields.
        /// </summary>
        Persist = 0x10,


        PersistStop = 0x20,


        /// <summary>
        /// Button codes occupy bits 8 to 10 as the numbers 1 to 6. For example, YesNoCancel (0x400)
        /// contains no bit of YesNo (0x300), and Abort (0x500) contains Ok's bit 0x100. Mask with
        /// 0x700 and compare.
        /// </summary>
        Ok = 0x100,


        OkCancel = 0x200,


        YesNo = 0x300,


        YesNoCancel = 0x400,


        Abort = 0x500,


        /// <summary>
        /// One value per field combines into a single message reason. For example Warning | YesNo |
        /// String = 0x2000 + 0x300 + 3 = 0x2303.
        /// </summary>
        Retry = 0x600
    }


    /// <summary>
    /// Notification callback function for setting value.
    /// </summary>
    public delegate void NotifyCallback(IntPtr Message, object Context);


    /// <summary>
    /// Function callback with parameters.
    /// </summary>
    public struct Param
    {
        /// <summary>
        /// The field order and widths form the struct layout: two single bytes followed by a
        /// pointer-sized field. Reordering the fields changes that layout.
        /// </summary>
        public Byte Type;
        public Byte Direction;
        /// <summary>
        /// Name is a raw pointer, not a managed string. What it points to, and who frees it, is set
        /// by the code that fills in this struct.
        /// </summary>
        public IntPtr Name;
    }
}
