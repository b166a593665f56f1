/*
 * Bundles the result of a characteristic discovery: the device, the service that was searched and
 * the characteristics found under it, all with public setters that handlers can overwrite.
 */
using System;

using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Events
{
    public class CharacteristicDiscoveredEventArgs : EventArgs
    {
        public CharacteristicDiscoveredEventArgs(IBleDevice bleDevice,IBleService bleService, IBleCharacteristic[] bleCharacteristics)
        {
            BleDevice = bleDevice;
            BleService = bleService;
            BleCharacteristics = bleCharacteristics;
        }

        public IBleCharacteristic[] BleCharacteristics { get; set; }
        public IBleService BleService { get; set; }
        public IBleDevice BleDevice { get; set; }
    }
}
