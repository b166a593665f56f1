using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using galratro.application;
using galratro.domain;

namespace Galratro.Tests
{
    /// <summary>
    /// The test's own Bluetooth helper (004/005 give the app's): a radio that finds no device and holds no records.
    /// </summary>
    public class NoBluetoothDevices : BTDeviceManger
    {
        public override void enable() { onDiscoveryStatusChanged(false); }
        public override void disable() { onDiscoveryStatusChanged(false); }
        public override DeviceInfo info(Device device) { throw new AppException("No device is connected."); }
        public override Task<IList<MeasureValue>> records(Device device, DateTime from, DateTime to) { return Task.FromResult<IList<MeasureValue>>(new List<MeasureValue>()); }
        protected override Task updateDeviceTime(Device device) { return Task.CompletedTask; }
        protected override Task turnOffDeviceAsync(Device device) { return Task.CompletedTask; }
        protected override Task disconnectDevice() { return Task.CompletedTask; }
        protected override Task updateForaDeviceSerialNumber(Device device) { return Task.CompletedTask; }
    }
}
