/*
 * Lists the kinds of command or reading a device exchange can concern.
 */
namespace BLEApp
{
    public enum CommandType
    {
        NormalTemperature,
        NormalBloodPressure,
        NormalDeviceInformation,
        NormalWeightScaleRecord,
        ForaMeasureRecord,
        ForaDeviceTime,
        TurnOff
    }
}
