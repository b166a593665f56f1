using System;
using System.Collections.Generic;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth
{
    /// <summary>
    /// A BleAdapter interface.  Represents the Local Adpater device
    /// </summary>
    public interface IBleAdapter
    {
        /// <summary>
        /// Occurs when the adapter disvovered a device
        /// </summary>
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;


        /// <summary>
        /// Occurs when a device is connected
        /// </summary>
        event EventHandler<DeviceConnectionEventArgs> DeviceConnected;

        /// <summary>
        /// Occurs when a disconnected device
        /// </summary>
        event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
        /// <summary>
        ///  Returns the Adpater's Name
        /// </summary>        
        string Name { get; }

        /// <summary>
        ///  Is the Adapter Currently Scanning for ble devices
        /// </summary>
        bool IsScanning { get; }

        /// <summary>
        /// A List a Device devices that have been by the scanner
        /// </summary>
        IEnumerable<IBleDevice> DiscoveredDevices { get; }
        
        /// <summary>
        /// The currently connected device
        /// </summary>
        IBleDevice ConnectedDevice { get; }

        /// <summary>
        /// The bluetooth status of the hardware
        /// </summary>
        BluetoothAdapterStatus Status { get; }

        /// <summary>
        /// Scan for all available ble devices
        /// </summary>
        void StartScanDevices();

        ///<summary>
        /// Stop The Adapter from Scanning for ble devices
        ///</summary>
        void StopScanDevices();

        /// <summary>
        /// Attempt to conect to a device
        /// </summary>
        void ConnectToDevice(IBleDevice device);

        /// <summary>
        /// Disconnect a device
        /// </summary>
        void DisconnectDevice(IBleDevice device);

        /// <summary>
        /// Attempt to connect to a device by it's identifier
        /// </summary>
        IBleDevice ConnectDeviceById(IBleIdentify identify);
    }
}
