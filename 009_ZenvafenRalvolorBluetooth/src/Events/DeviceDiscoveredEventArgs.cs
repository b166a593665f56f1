/*
 * Reports a device found while scanning, with its advertisement data as a string-keyed dictionary
 * and its signal strength in RSSI; values are set only through the constructor, since every setter
 * is private.
 */
using System;
using System.Collections.Generic;

using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Events
{
    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public DeviceDiscoveredEventArgs (IBleDevice device , Dictionary<string , object> advertisementData , int rssi)
        {
            Device = device;
            AdvertisementData = advertisementData;
            RSSI = rssi;
        }

        public IBleDevice Device { get; private set; }

        public Dictionary<string , object> AdvertisementData { get; private set; }

        public int RSSI { get; private set; }
    }
}
