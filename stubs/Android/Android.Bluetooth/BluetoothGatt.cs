// Stand-in for android.bluetooth.BluetoothGatt: a GATT client link to a stand-in device. Callbacks arrive one after another
// on a worker thread, as on Android's binder thread; notifications reach the app only for characteristics it enabled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    public class BluetoothGatt : Java.Lang.Object
    {
        private readonly BluetoothGattCallback callback;
        private readonly object order = new object();
        private readonly HashSet<BluetoothGattCharacteristic> notifying = new HashSet<BluetoothGattCharacteristic>();
        private Task last = Task.CompletedTask;
        private ProfileState state = ProfileState.Disconnected;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            Device = device;
            this.callback = callback;
        }

        public BluetoothDevice Device { get; }
        public BluetoothGattService GetService(Java.Util.UUID uuid) => Services.FirstOrDefault(s => s.Uuid.Equals(uuid));
        /// <summary>
        /// Services are listed as soon as the link is connected, even before DiscoverServices;
        /// Android's list stays empty until discovery completes.
        /// </summary>
        public IList<BluetoothGattService> Services => state == ProfileState.Connected ? Device.RemoteServices : new List<BluetoothGattService>();

        private void Later(Action action)
        {
            // Requests queue without limit here; Android refuses a second GATT operation with
            // false until the first one's callback arrives.
            lock (order)
                last = last.ContinueWith(_ => action());
        }

        public bool Connect()
        {
            if (state != ProfileState.Disconnected)
                return true;
            state = ProfileState.Connecting;
            Later(() =>
            {
                state = ProfileState.Connected;
                callback?.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected);
            });
            return true;
        }

        public void Disconnect()
        {
            if (state == ProfileState.Disconnected)
                return;
            Later(() =>
            {
                state = ProfileState.Disconnected;
                callback?.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected);
            });
        }

        public void Close()
        {
            // Only resets the state, so callbacks already queued still run; Android delivers no
            // callbacks after Close.
            state = ProfileState.Disconnected;
        }

        public bool DiscoverServices()
        {
            if (state == ProfileState.Disconnected)
                return false;
            Later(() => callback?.OnServicesDiscovered(this, GattStatus.Success));
            return true;
        }

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            lock (notifying)
            {
                if (enable) notifying.Add(characteristic);
                else notifying.Remove(characteristic);
            }
            return true;
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            if (state != ProfileState.Connected)
                return false;
            Later(() => callback?.OnDescriptorWrite(this, descriptor, GattStatus.Success));
            return true;
        }

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (state != ProfileState.Connected)
                return false;
            // Reports the value already held locally; Android fetches it from the device before
            // OnCharacteristicRead.
            Later(() => callback?.OnCharacteristicRead(this, characteristic, GattStatus.Success));
            return true;
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (state != ProfileState.Connected)
                return false;
            var value = characteristic.GetValue();
            Later(() =>
            {
                callback?.OnCharacteristicWrite(this, characteristic, GattStatus.Success);
                var written = new BluetoothGattCharacteristic(characteristic.Uuid, characteristic.Service, value);
                Device.RemoteWrite?.Invoke(this, written);
            });
            return true;
        }

        /// <summary>Stand-in only: the device sends a notification with this value.</summary>
        public void NotifyFromRemote(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            Later(() =>
            {
                bool enabled;
                lock (notifying)
                    enabled = notifying.Contains(characteristic);
                if (!enabled || state != ProfileState.Connected)
                    return;
                characteristic.SetValue(value);
                callback?.OnCharacteristicChanged(this, characteristic);
            });
        }
    }
}
