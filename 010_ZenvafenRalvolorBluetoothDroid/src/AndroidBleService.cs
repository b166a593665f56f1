/*
 * Wraps an Android GATT service for the IBleService interface, keeping its UUID as a string and
 * wrapping each of its characteristics once, at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Droid
{
    public class AndroidBleService : IBleService
    {
        public AndroidBleService(BluetoothGattService service)
        {
            GattService = service;
            Uuid = service.Uuid.ToString();
            foreach (var c in service.Characteristics)
            {
                _characteristics.Add(new AndroidBleCharacteristic(c));
            }
        }

        public BluetoothGattService GattService { get; set; }
        readonly List<AndroidBleCharacteristic> _characteristics = new List<AndroidBleCharacteristic>();
        public string Uuid { get; set; }
        /// <summary>
        /// Each read builds a new array from the list; characteristics the GattService gains later
        /// are not picked up.
        /// </summary>
        public IBleCharacteristic[] Characteristics { get { return _characteristics.ToArray(); } }
    }
}
