/*
 * Wraps one platform BluetoothDevice and its GATT connection for the shared BleDevice model.
 * Connect opens the connection with a GattCallback built for this device. The internal On* methods
 * take GATT results, raise Connected and Disconnected for the adapter, start service discovery
 * once connected, and map platform characteristics back to wrappers in the service list built
 * after discovery. Reads, writes and notification requests look up characteristics by UUID in that
 * list, so they need discovery to have finished. After a disconnect the wrapper drops its GATT
 * objects and cannot connect again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Util;
using Zenvafen.Ralvolor.Bluetooth.Broadcastreceiver;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Droid
{
    /// <summary>
    /// AndroidBleDevice
    /// </summary>
    public sealed class AndroidBleDevice : BleDevice
    {
        /// <summary>
        /// Standard Bluetooth UUID of the Client Characteristic Configuration descriptor, written
        /// to turn notifications or indications on or off at the remote device.
        /// </summary>
        const string ClientCharacteristicConfig = "00002902-0000-1000-8000-00805f9b34fb";

        BluetoothDevice _bluetoothDevice;
        GattCallback _gattCallback;
        /// <summary>
        /// Set by Connect, then closed and nulled in OnDeviceDisconnected; methods that use it
        /// unchecked need a live connection.
        /// </summary>
        BluetoothGatt _bluetoothGatt;
        /// <summary>
        /// Null until the first service-discovery result, rebuilt on each one, and emptied on
        /// disconnect.
        /// </summary>
        List<AndroidBleService> _services;
      
        /// <summary>
        /// Updated only by a successful remote RSSI read; stays 0 until then.
        /// </summary>
        public int RSSI;

        public AndroidBleDevice(BluetoothDevice device)
        {
            _bluetoothDevice = device;
            MacAddress = device.Address;
            Name = device.Name;

            IsConnected = false;
            _gattCallback = new GattCallback(this);
            // Carries the same address that the adapter's ConnectDeviceById compares against.
            Id = new AndroidBleIdentify() { MacAddress = device.Address };
        }

        /// <summary>
        /// BluetoothAddress ，格式如 XX:XX:XX:XX:XX:XX
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        ///  连接时触发事件
        /// </summary>
        public event EventHandler<EventArgs> Connected;
        /// <summary>
        ///  连接断开时触发事件
        /// </summary>
        public event EventHandler<EventArgs> Disconnected;

        public override void DiscoverServices()
        {
            System.Console.WriteLine("===AndroidBleDevice::DiscoverServices.::start");
            if (_bluetoothGatt != null)
                _bluetoothGatt.DiscoverServices();
            System.Console.WriteLine("===AndroidBleDevice::DiscoverServices.::end");
        }

        /// <summary>
        /// The filter is ignored; every service is discovered.
        /// </summary>
        public override void DiscoverServices(string service)
        {
            DiscoverServices();
        }

        public override void DiscoverServices(string[] services)
        {
            DiscoverServices();
        }

        /// <summary>
        /// Characteristics are reached through the services built in OnGattServicesDiscovered, so
        /// there is no separate discovery step.
        /// </summary>
        public override void DiscoverCharacteristics(IBleService service)
        {
            throw new NotSupportedException();
        }

        public override void DiscoverCharacteristics(string[] characteristicUuids, IBleService service)
        {
            throw new NotSupportedException();
        }

        public override void DiscoverCharacteristics(string characteristicUuid, IBleService service)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///   写入数据
        /// </summary>
        /// <param name="characteristic"></param>
        /// <param name="data"></param>
        public override void WriteValueChunk(IBleCharacteristic characteristic, byte[] data)
        {
            System.Console.WriteLine("===AndroidBleDevice::WriteValueChunk.::start");

            // Matches by UUID, ignoring case, across all discovered services, so a UUID present in
            // two services is written in both. Needs _services, which exists only after service
            // discovery.
            var query = from service in _services
                        from character in service.Characteristics
                        where character is AndroidBleCharacteristic && character.Uuid.Equals(characteristic.Uuid, StringComparison.OrdinalIgnoreCase)
                        select character;

            var androidBleCharacteristics = query.Select(character => character as AndroidBleCharacteristic);
            foreach (AndroidBleCharacteristic character in androidBleCharacteristics)
            {
                // The local value is set first, because WriteCharacteristic sends the value held
                // by the platform object.
                character.SetValue(data);
                // The write completes asynchronously; OnCharacteristicWrite turns a completed
                // write into the written event.
                var result = _bluetoothGatt.WriteCharacteristic(character.Characteristic);
            }

            System.Console.WriteLine("===AndroidBleDevice::WriteValueChunk.::end");
        }

        /// <summary>
        ///   设置通知
        /// </summary>
        /// <param name="characteristic"></param>
        /// <param name="enable"></param> 

        public override void SetNotifyValue(IBleCharacteristic characteristic, bool enable)
        {
            System.Console.WriteLine("===AndroidBleDevice::SetNotifyValue.::start");

            var query = from service in _services
                        from character in service.Characteristics
                        where character is AndroidBleCharacteristic && character.Uuid.Equals(characteristic.Uuid, StringComparison.OrdinalIgnoreCase)
                        select character;

            // Materialized before the loop, so the descriptor writes work on a fixed set.
            var characteristics = query.Select(character => ((AndroidBleCharacteristic)character).Characteristic).ToList();
            foreach (BluetoothGattCharacteristic bleCharacteristic in characteristics)
            {
                SetCharacteristicNotification(bleCharacteristic, enable);
            }
            System.Console.WriteLine("===AndroidBleDevice::SetNotifyValue.::end");
        }

        public override void SetIndicateValue(IBleCharacteristic characteristic, bool enable)
        {
            System.Console.WriteLine("===AndroidBleDevice::SetIndicateValue.::start");
            var query = from service in _services
                        from character in service.Characteristics
                        where character is AndroidBleCharacteristic && character.Uuid.Equals(characteristic.Uuid, StringComparison.OrdinalIgnoreCase)
                        select character;

            var  characteristics = query.Select(character => ((AndroidBleCharacteristic)character).Characteristic).ToList();
            foreach (BluetoothGattCharacteristic item in characteristics)
            {
                SetCharacteristicIndication(item, enable);
            }
            System.Console.WriteLine("===AndroidBleDevice::SetIndicateValue.::end");
        }

        public void SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enabled)
        {

            System.Console.WriteLine("===AndroidBleDevice::SetCharacteristicNotification.::start");
            // Enables local delivery of changes; the remote device starts sending only after its
            // configuration descriptor is written below.
            if (_bluetoothGatt != null)
                _bluetoothGatt.SetCharacteristicNotification(characteristic, enabled);

            var descriptor = characteristic.GetDescriptor(Java.Util.UUID.FromString(ClientCharacteristicConfig));
            // Without the descriptor, only the local flag changes.
            if (descriptor != null)
            {
                // The platform values are byte lists here, hence ToArray.
                byte[] data = enabled ? BluetoothGattDescriptor.EnableNotificationValue.ToArray() : BluetoothGattDescriptor.DisableNotificationValue.ToArray();

                descriptor.SetValue(data);
                if (_bluetoothGatt != null)
                    _bluetoothGatt.WriteDescriptor(descriptor);
            }
            System.Console.WriteLine("===AndroidBleDevice::SetCharacteristicNotification.::end");
        }

        public void SetCharacteristicIndication(BluetoothGattCharacteristic characteristic, bool enabled)
        {
            System.Console.WriteLine("===AndroidBleDevice::SetCharacteristicIndication.::start");

            // Requires a live connection, because _bluetoothGatt is dereferenced directly here and
            // below.
            _bluetoothGatt.SetCharacteristicNotification(characteristic, enabled);

            var descriptor = characteristic.GetDescriptor(Java.Util.UUID.FromString(ClientCharacteristicConfig));
            if (descriptor == null)
                return;
            // Turning off writes the disable-notification value; a zero configuration value turns
            // off indications as well.
            descriptor.SetValue(enabled ? BluetoothGattDescriptor.EnableIndicationValue.ToArray() : BluetoothGattDescriptor.DisableNotificationValue.ToArray());
            _bluetoothGatt.WriteDescriptor(descriptor);
            System.Console.WriteLine("===AndroidBleDevice::SetCharacteristicIndication.::end");
        }

        /// <summary>
        ///  读取数据
        /// </summary>
        /// <param name="characteristic"></param>
        public override void ReadValue(IBleCharacteristic characteristic)
        {
            System.Console.WriteLine("===AndroidBleDevice::ReadValue.::start");

            // Each matching characteristic gets its own read request; the value arrives later
            // through OnCharacteristicRead.
            var query = (from service in _services.ToList()
                         from character in service.Characteristics
                         where character is AndroidBleCharacteristic && character.Uuid.Equals(characteristic.Uuid, StringComparison.OrdinalIgnoreCase)
                         select character).ToList();

            foreach (BluetoothGattCharacteristic item in query.Select(character => ((AndroidBleCharacteristic)character).Characteristic))
            {
                _bluetoothGatt.ReadCharacteristic(item);
            }
            System.Console.WriteLine("===AndroidBleDevice::ReadValue.::end");
        }

        public override IBleService[] GetServices()
        {
            // Returns an empty array before the first discovery; otherwise returns a copy, so
            // callers cannot change the internal list.
            if (_services == null)
                return new IBleService[0];
            return _services.ToArray();
        }

        internal void Connect()
        {

            System.Console.WriteLine("===AndroidBleDevice::Connect().::start");

            // With autoConnect false, this is a direct connection attempt rather than a background
            // wait; results go to _gattCallback.
            _bluetoothGatt = _bluetoothDevice.ConnectGatt(Android.App.Application.Context, false, _gattCallback);
            if (_bluetoothGatt != null)
                _bluetoothGatt.Connect();

            System.Console.WriteLine("===AndroidBleDevice::Connect().::end");
        }

        internal void OnDeviceConnected()
        {
            System.Console.WriteLine("===AndroidBleDevice::OnDeviceConnected().::start");

            // Connected is raised before discovery starts, so the adapter has already set
            // ConnectedDevice when services arrive.
            if (Connected != null)
                Connected(this, EventArgs.Empty);
            // Services are available only after OnGattServicesDiscovered runs.
            DiscoverServices();

            System.Console.WriteLine("===AndroidBleDevice::OnDeviceConnected().::end");
        }

        internal void OnDeviceDisconnected()
        {
            System.Console.WriteLine("===AndroidBleDevice::OnDeviceDisconnected().::start");

            // Raised first, while the wrapper is still intact, so the adapter unhooks it and
            // clears its slot.
            if (Disconnected != null)
                Disconnected(this, EventArgs.Empty);

            if (_services != null)
                _services.Clear();

            // Close releases the platform GATT client. Nulling the fields below leaves Connect
            // without a device, so reconnecting needs a new wrapper from a fresh scan.
            if (_bluetoothGatt != null)
                _bluetoothGatt.Close();

            _bluetoothGatt = null;
            _gattCallback = null;
            _bluetoothDevice = null;

            System.Console.WriteLine("===AndroidBleDevice::OnDeviceDisconnected().::end");
        }

        internal void OnGattServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {

            System.Console.WriteLine("===AndroidBleDevice::OnGattServicesDiscovered().::start");

            // A new list replaces any earlier one.
            _services = new List<AndroidBleService>();
            foreach (BluetoothGattService service in gatt.Services)
            {
                var androidBleService = new AndroidBleService(service);
                _services.Add(androidBleService);
                Console.WriteLine("OnGattServicesDiscovered" + service.Uuid);
            }

            // Subscribers get an array copy of the services.
            OnServicesDiscovered(this, new ServiceDiscoveredEventArgs(this, _services.ToArray()));

            System.Console.WriteLine("===AndroidBleDevice::OnGattServicesDiscovered().::end");
        }

        internal void OnCharacteristicRead(BluetoothGattCharacteristic characteristic)
        {

            System.Console.WriteLine("===AndroidBleDevice::OnCharacteristicRead().::start");

            AndroidBleCharacteristic ch = FindCharacteristic(characteristic);

            // Results for a characteristic not in the service list are dropped.
            if (ch == null)
                return;
            Console.WriteLine("OnCharacteristicRead" + ch.Uuid);
            base.OnCharacteristicRead(this, new CharacteristicDataEventArgs(this, ch));

              System.Console.WriteLine("===AndroidBleDevice::OnCharacteristicRead().::end");
        }

        AndroidBleCharacteristic FindCharacteristic(BluetoothGattCharacteristic characteristic)
        {

            System.Console.WriteLine("===AndroidBleDevice::FindCharacteristic().::start");

            // Matches the service first, then the characteristic within it, both by UUID ignoring
            // case; the first match wins. Needs _services to exist.
            var service = _services.FirstOrDefault(s => s.Uuid.Equals(characteristic.Service.Uuid.ToString(), StringComparison.OrdinalIgnoreCase));
            if (service != null)
            {
                var c = service.Characteristics.FirstOrDefault(ch => ch.Uuid.Equals(characteristic.Uuid.ToString(), StringComparison.OrdinalIgnoreCase)) as AndroidBleCharacteristic;
                if (c != null)
                    return c;
            }

            System.Console.WriteLine("===AndroidBleDevice::FindCharacteristic().::end");
            return null;
        }

        internal void OnCharacteristicChanged(BluetoothGattCharacteristic characteristic)
        {
            // The notified bytes travel in Value, taken from the callback's object. If the
            // characteristic is not found, the args still carry the bytes but a null
            // characteristic.
            OnCharacteristicUpdateNotification(this, new CharacteristicDataEventArgs(this, FindCharacteristic(characteristic))
            {
                Value = characteristic.GetValue()
            });
        }

        internal void OnCharacteristicWrite(BluetoothGattCharacteristic characteristic)
        {
            var ch = FindCharacteristic(characteristic);
            // A write result for an unknown characteristic raises nothing.
            if (ch == null)
                return;
            OnCharacteristicWritten(this, new CharacteristicDataEventArgs(this, ch));
        }

        internal void OnReadRemoteRssi(int rssi, GattStatus status)
        {
            // A failed read leaves the previous value in place.
            if (status == GattStatus.Success)
                RSSI = rssi;
        }

        internal void OnDescriptorWrite(BluetoothGattDescriptor descriptor, GattStatus status)
        {
            // The descriptor's parent characteristic and its service locate the wrapper, in the
            // same way as FindCharacteristic.
            var characteristic = descriptor.Characteristic;

            var bluetoothGattService = characteristic.Service;

            var service = _services.FirstOrDefault(s => s.Uuid.Equals(bluetoothGattService.Uuid.ToString(), StringComparison.OrdinalIgnoreCase));
            if (service != null)
            {
                var c = service.Characteristics.FirstOrDefault(ch => ch.Uuid.Equals(characteristic.Uuid.ToString(), StringComparison.OrdinalIgnoreCase)) as AndroidBleCharacteristic;
                if (c != null)
                {
                    // The wrapper points at the platform object from this result before
                    // subscribers see it; the event is raised whatever the status.
                    c.Update(characteristic);
                    base.OnDescriptorWritten(this, new CharacteristicDataEventArgs(this, c));
                }
            }
        }

        internal void DisconnectDroid()
        {

            System.Console.WriteLine("===AndroidBleDevice::DisconnectDroid().::start");
            // Does nothing if Connect was never called or the connection is already torn down.
            if (_bluetoothGatt != null)
            {
                // Disconnect only starts the teardown; Close and clearing the fields happen in
                // OnDeviceDisconnected.
                _bluetoothGatt.Disconnect();
                base.Disconnect();
            }

            System.Console.WriteLine("===AndroidBleDevice::DisconnectDroid().::end");
        }

        internal BluetoothGattCharacteristic GetGattCharacteristic(string serviceUuid, string characteristicUuid)
        {

            System.Console.WriteLine("===AndroidBleDevice::GetGattCharacteristic().::start");

            // Returns the raw platform characteristic, or null when the service or characteristic
            // is not found; needs discovered services.
            AndroidBleService service = _services.FirstOrDefault(s => s.Uuid.Equals(serviceUuid, StringComparison.OrdinalIgnoreCase));
            if (service != null)
            {
                var c = service.Characteristics.FirstOrDefault(ch => ch.Uuid.Equals(characteristicUuid, StringComparison.OrdinalIgnoreCase)) as AndroidBleCharacteristic;
                if (c != null)
                    return c.Characteristic;
            }

            System.Console.WriteLine("===AndroidBleDevice::GetGattCharacteristic().::end");
            return null;
        }

 

    }
}
