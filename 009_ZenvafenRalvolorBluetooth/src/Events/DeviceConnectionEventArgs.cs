/*
 * Wraps the device whose connection state changed, for the adapter's DeviceConnected and
 * DeviceDisconnected events.
 */
using System;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Events
{
    public class DeviceConnectionEventArgs : EventArgs
    {
        public DeviceConnectionEventArgs(IBleDevice bleDevice)
        {
            Device = bleDevice;
        }

        public IBleDevice Device { get; set; }
    }
}
