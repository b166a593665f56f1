/*
 * Receives Android GATT callbacks for one connection and relays them to the AndroidBleDevice
 * passed in at construction, logging along the way. Connection changes become OnDeviceConnected or
 * OnDeviceDisconnected calls. Service discovery, characteristic read, write and change, RSSI reads
 * and descriptor writes each map to a matching parent method. Reads and writes reach the parent
 * only on Success, while discovery, RSSI and descriptor results are passed on with their status
 * for the parent to judge.
 */
using Android.Bluetooth;
using Android.Util;

namespace Zenvafen.Ralvolor.Bluetooth.Droid
{
    public class GattCallback : BluetoothGattCallback 
    {
        private const string Tag = "GattCallback";
        private readonly AndroidBleDevice _parent;

        public GattCallback(AndroidBleDevice parent)
        {
            _parent = parent;
        }
     
        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) 
        {
            Log.Debug(Tag, "===GattCallback::OnConnectionStateChange().::start");
            // Only Connected and Disconnected reach the parent; Connecting and Disconnecting are
            // just logged, and any other state falls through the switch silently.
            switch (newState) 
            {
                case ProfileState.Connecting:
                    Log.Debug(Tag, "OnConnectionStateChange: Connecting: " + gatt.Device.Name);
                    break;
                case ProfileState.Connected:
                    Log.Debug(Tag, "OnConnectionStateChange: Connected: " + gatt.Device.Name);
                    _parent.OnDeviceConnected();
                    break;
                case ProfileState.Disconnecting:
                    Log.Debug(Tag, "OnConnectionStateChange: Disconnecting: " + gatt.Device.Name);
                    break;
                case ProfileState.Disconnected:
                    Log.Debug(Tag, "OnConnectionStateChange: Disconnected: " + gatt.Device.Name);
                    _parent.OnDeviceDisconnected();
                    break;
            }
            Log.Debug(Tag, "===GattCallback::OnConnectionStateChange().::end");
        }
     
        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) 
        {
            base.OnServicesDiscovered(gatt, status);
            Log.Debug(Tag, "OnServicesDiscovered: " + gatt.Device.Name);
            // Forwarded whatever the status, so a failed discovery also reaches the parent,
            // together with that status.
            _parent.OnGattServicesDiscovered(gatt, status);
        }
     
        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            Log.Debug(Tag, "OnCharacteristicRead: " + gatt.Device.Name + " handle: " + characteristic.Handle);
            // A failed read is logged and dropped; the parent gets no call at all rather than an
            // error.
            if (status == GattStatus.Success)
            {
                _parent.OnCharacteristicRead(characteristic);
            }
        }

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            Log.Debug(Tag, "OnCharacteristicWrite: " + gatt.Device.Name);
            if (status == GattStatus.Success)
            {
                _parent.OnCharacteristicWrite(characteristic);
            }
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) 
        {
            Log.Debug(Tag, "OnCharacteristicChanged: " + gatt.Device.Name);
            // Notifications carry no status here, so every one is forwarded.
            _parent.OnCharacteristicChanged(characteristic);
        }
        
        public override void OnReadRemoteRssi (BluetoothGatt gatt, int rssi, GattStatus status)
        {
            _parent.OnReadRemoteRssi(rssi, status);
        }

            public override void OnDescriptorWrite (BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
            {
                Log.Debug(Tag, "OnDescriptorWrite: " + gatt.Device.Name);
                _parent.OnDescriptorWrite(descriptor, status);
            }
    }
}
