using System;
using System.Threading.Tasks;

namespace BLEApp
{
    /// <summary>
    /// Contract for the scan, connect, discover and read lifecycle. Results are reported through
    /// events, not return values.
    /// </summary>
    public interface IBluetoothWorker
    {
        #region Events

        /// <summary>
        /// Occurs when a device has been discovered using BeginScanningForDevices method.
        /// </summary>
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

        /// <summary>
        /// Occurs when device has been successfully connected after calling the ConnectToDevice method.
        /// </summary>
        event EventHandler<DeviceConnectedEventArgs> DeviceConnected;

        /// <summary>
        /// Occurs when a service has been successfully discovered after connecting and calling the DiscoverServices method.
        /// </summary>
        event EventHandler<ServiceDiscoveredEventArgs> ServiceDiscovered;

        /// <summary>
        /// Occurs when device has been disconnected.
        /// </summary>
        event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;

        /// <summary>
        /// Occurs when receiving temperature data from a temperature device.
        /// </summary>
        event EventHandler<TemperatureValueReadArgs> TemperatureValueRead;

        /// <summary>
        /// Occurs when receiving heart rate data from a heart rate device.
        /// </summary>
        event EventHandler<HeartRateValueReadArgs> HeartRateValueRead;

        /// <summary>
        /// Occurs when the device which associating with plus finish measurement reading.
        /// </summary>
        event EventHandler<DeviceTurnOffEventArgs> DeviceTurnOff;

        /// <summary>
        /// Occurs when the specified type of device measure on body and return measurement result.
        /// <para>This event handler valid for melratix devices.</para>
        /// <para><see cref="BluetoothComposeResultCreatedEventArgs"/> melratix galratro device type</para>
        /// </summary>
        event EventHandler<BluetoothComposeResultCreatedEventArgs> BluetoothComposeResultCreated;

        #endregion

        #region Methods

        /// <summary>
        /// Begins scanning and discovering devices around.
        /// </summary>
        /// <param name="timeoutSecond">The seconds waiting for Bluetooth responsing.</param>
        Task BeginScanningForDevices(int timeoutSecond);

        /// <summary>
        /// Stops scanning devices around.
        /// <para>You can use this method to switch to ConnectToDevice method faster than waiting until scanning completely stoped.</para>
        /// </summary>
        void StopScanningForDevices();

        /// <summary>
        /// Connects to the specified device. 
        /// <para>It wouldn't take effects if another device is connecting or connected til reaching limitation, operation would be queued</para>
        /// </summary>
        /// <param name="device">The device which would be connect to.</param>
        void ConnectDevice(Device device);

        #endregion

    }
}
