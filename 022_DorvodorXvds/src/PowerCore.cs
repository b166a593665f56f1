namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enumeration representing the source of power.
    /// </summary>
    public enum PowerSource
    {
        /// <summary>
        /// Requested power source is not available.
        /// </summary>
        None = 0,


        /// <summary>
        /// Device receives power from the vehicle's power supply.
        /// </summary>
        VehiclePower = 1,


        /// <summary>
        /// Device uses power from a battery source.
        /// </summary>
        Battery = 2,


        /// <summary>
        /// Device uses AC Adapter to receive power.
        /// </summary>
        AC_Adapter = 3
    }


    /// <summary>
    /// The parameter order and types match PowerNotificationCallback, so the same method can be
    /// bound to either delegate type. The two delegate types still cannot be assigned to each other
    /// directly.
    /// </summary>
    public delegate void PowerNotificationCalllbackEventHandler(
            System.IntPtr param,
            PowerSource powerSource,
            BatteryStatus batteryFlag,
            int batteryCurrentChargeValue);


    /// <summary>
    /// Power notification received event handler.
    /// </summary>
    public delegate void PowerNotificationReceivedEventHandler(object sender, PowerNotificationReceivedEventArgs e);
}
