/*
 * Contract for setting a device's clock and for switching a device off.
 */
namespace galratro.application
{
using galratro.domain;

    public interface ISupportUpdateDeviceTime
    {
        void UpdateDeviceTime(Device device);
        void TurnOffDevice(Device device);
    }
}
