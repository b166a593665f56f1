namespace Torlalor.Mobile.Model
{
    /// <summary>
    /// Vehicle application command codes sent to a module; the values are those of
    /// VehicleAppCommand.
    /// </summary>
    internal enum VehicleAppCommandCode
    {
        GetVin = 3000
    }
}
