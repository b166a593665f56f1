/*
 * Carries a device and the array of services found on it for ServiceDiscovered handlers; both
 * properties stay publicly settable.
 */
using System;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Events
{
    public class ServiceDiscoveredEventArgs : EventArgs
    {
        public ServiceDiscoveredEventArgs(IBleDevice bleDevice, IBleService[] bleServices)
        {
            BleDevice = bleDevice;
            BleServices = bleServices;
        }

        public IBleService[] BleServices { get; set; }
        public IBleDevice BleDevice { get; set; }
    }
}
