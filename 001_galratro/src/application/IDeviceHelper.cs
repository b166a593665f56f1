/*
 * Per-device helper: initialize from a Device, release it, save the Device, and query its
 * readings.
 */
using galratro.domain;

namespace galratro.application
{
    public interface IDeviceHelper : IMeasureValueProvider
    {
        void initialize(Device device);
        void release();
        Device save();
    }
}
