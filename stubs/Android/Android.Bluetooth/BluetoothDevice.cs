// Stand-in for android.bluetooth.BluetoothDevice: a remote LE device made by a test with its address, name, advertising record
// and GATT services. RemoteWrite is the device's side: it sees each characteristic the app writes and may answer through
// BluetoothGatt.NotifyFromRemote.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Bluetooth
{
    public class BluetoothDevice : Java.Lang.Object
    {
        public BluetoothDevice(string address, string name, byte[] scanRecord, IList<BluetoothGattService> services)
        {
            Address = address;
            Name = name;
            ScanRecord = scanRecord;
            RemoteServices = services;
        }

        public string Address { get; }
        public string Name { get; }

        /// <summary>Stand-in only: the advertising data a scan reports.</summary>
        public byte[] ScanRecord { get; }
        /// <summary>Stand-in only: the services the device offers once connected.</summary>
        public IList<BluetoothGattService> RemoteServices { get; }
        /// <summary>Stand-in only: the device's reaction to a characteristic write (value already set on it).</summary>
        public Action<BluetoothGatt, BluetoothGattCharacteristic> RemoteWrite { get; set; }

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(this, callback);
            gatt.Connect();
            return gatt;
        }
    }
}
