// Stand-in for android.bluetooth.BluetoothGattCallback: what the GATT client is told.
namespace Android.Bluetooth
{
    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
        public virtual void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, GattStatus status) { }
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
    }
}
