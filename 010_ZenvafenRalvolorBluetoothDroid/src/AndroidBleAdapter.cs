/*
 * Wraps the Android Bluetooth adapter for LE scanning and connections behind IBleAdapter. A scan
 * clears the discovered list and feeds it through a ScanCallback, wrapping each reported device in
 * an AndroidBleDevice whose Connected and Disconnected events are routed back here. When a device
 * reports it is connected, it moves out of the discovered list into the single connected-device
 * slot, and a disconnect of that device empties the slot; each step is re-raised as this adapter's
 * own event. Connect calls only start the connection, so ConnectedDevice changes later, when the
 * device's event arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Zenvafen.Ralvolor.Bluetooth.Broadcastreceiver;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Droid
{
    /// <summary>
    /// AndroidBleAdapter  Class
    /// </summary>
    public class AndroidBleAdapter : IBleAdapter
    {
        /// <summary>
        /// Null when the system gives no adapter; Status then reports NotSupported and Name returns
        /// an empty string.
        /// </summary>
        BluetoothAdapter _bluetoothAdapter;
        /// <summary>
        /// Holds the last device that raised Connected; cleared only when that same device raises
        /// Disconnected.
        /// </summary>
        AndroidBleDevice _connecteDevice;
        /// <summary>
        /// Devices found by the current scan that have not connected; a wrapper is removed from
        /// here when it connects, so the connected one is not kept in this list.
        /// </summary>
        List<AndroidBleDevice> _discoveredDevices;
        /// <summary>
        /// Kept so StopScanDevices can pass StopLeScan the same callback instance that StartLeScan
        /// received.
        /// </summary>
        ScanCallback _scanCallback;
        public AndroidBleAdapter()
        {
            Initialize();
        }

        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceConnectionEventArgs> DeviceConnected;
        public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;

        /// <summary>
        /// 获取当前蓝牙设备信息
        /// </summary>
        public string Name
        {
            get
            {
                if (_bluetoothAdapter != null)
                    return _bluetoothAdapter.Name;

                return string.Empty;
            }
        }

        /// <summary>
        /// Set by StartScanDevices and cleared by StopScanDevices; it is what makes a second start
        /// or stop call do nothing.
        /// </summary>
        public bool IsScanning { get; private set; }

        /// <summary>
        ///     获取所连接的设备
        /// </summary>
        public IBleDevice ConnectedDevice
        {
            get { return _connecteDevice; }
        }

        /// <summary>
        ///     返回扫描到的蓝牙列表
        /// </summary>
        public IEnumerable<IBleDevice> DiscoveredDevices
        {
            get { return _discoveredDevices; }
        }

        public BluetoothAdapterStatus Status
        {
            get
            {
                if (_bluetoothAdapter == null)
                    return BluetoothAdapterStatus.NotSupported;

                if (!_bluetoothAdapter.IsEnabled)
                    return BluetoothAdapterStatus.Disabled;

                return BluetoothAdapterStatus.Enabled;
            }
        }

        /// <summary>
        ///  开启扫描设备
        /// </summary>
        public void StartScanDevices()
        {
            System.Console.WriteLine("::StartScanDevices::Start.");
            if (!IsScanning)
            {
                System.Console.WriteLine("Starting a scan for devices.");
                // Detach this adapter from the old wrappers before the list is cleared, so
                // discarded devices can no longer change ConnectedDevice or raise this adapter's
                // events.
                RemoveEventHandlers();
                _discoveredDevices.Clear();
                _scanCallback = new ScanCallback();
                _scanCallback.DeviceDiscovered += OnDeviceDiscovered;
                // Set once the callback exists: a stop from another thread (the scan at start and the
                // screen's scan run at once) stops this callback, not a missing one.
                IsScanning = true;
                _bluetoothAdapter.StartLeScan(_scanCallback);
            }

            System.Console.WriteLine("::StartScanDevices::end.");
        }

        /// <summary>
        ///   停止扫描设备
        /// </summary>
        public void StopScanDevices()
        {
            System.Console.WriteLine("::Stopping the scan for devices.::start");
            if (IsScanning)
            {

                System.Console.WriteLine("=>>Stopping the scan for devices.");
                IsScanning = false;
                // Discovered devices are kept, so DiscoveredDevices still lists them after the
                // scan stops.
                _bluetoothAdapter.StopLeScan(_scanCallback);
                _scanCallback.DeviceDiscovered -= OnDeviceDiscovered;

            }
            System.Console.WriteLine("::Stopping the scan for devices.::end");
        }

        public void ConnectToDevice(IBleDevice device)
        {
            System.Console.WriteLine("::ConnectToDevice.::start");

            // A device of another IBleDevice type fails this cast with InvalidCastException; a
            // null device passes the cast and is skipped.
            var androidDevice = (AndroidBleDevice)device;
            // Connect only starts the GATT connection; ConnectedDevice is set later, in
            // OnDeviceConnected.
            if (androidDevice != null)
                androidDevice.Connect();
            System.Console.WriteLine("::ConnectToDevice.::end");
         
        }

        public void DisconnectDevice(IBleDevice device)
        {
            System.Console.WriteLine("::DisconnectDevice.::start");

            var androidDevice = (AndroidBleDevice)device;
            // The connected slot is cleared later, when the device raises Disconnected.
            if (androidDevice != null)
                androidDevice.DisconnectDroid();
            System.Console.WriteLine("::DisconnectDevice.::end");
        }

        /// <summary>
        ///  指定设备id进行连接
        /// </summary>
        /// <param name="identify"></param>
        /// <returns></returns>
        public IBleDevice ConnectDeviceById(IBleIdentify identify)
        {
            System.Console.WriteLine("::ConnectDeviceById.::start");

            // Looks only among wrappers of the current scan; a device that already connected was
            // removed from this list, so it is not found and null is returned. An identify that is
            // not an AndroidBleIdentify matches nothing; one whose MacAddress matches a discovered
            // device returns that device with its connection begun.
            AndroidBleDevice device = _discoveredDevices.FirstOrDefault(x =>
            {
                var androidIdentify = identify as AndroidBleIdentify;
                return androidIdentify != null && x.MacAddress == androidIdentify.MacAddress;
            });

            if (device != null)
                device.Connect();

            System.Console.WriteLine("::ConnectDeviceById.::end");
            return device;
        }

        #region Private

        void Initialize()
        {
            // Runs before the list exists, so here it returns at once.
            RemoveEventHandlers();

            Context context = global::Android.App.Application.Context;

            try
            {
                // If fetching the BluetoothManager throws, the static DefaultAdapter is used
                // instead.
                _bluetoothAdapter = ((BluetoothManager)context.GetSystemService(Context.BluetoothService)).Adapter;
            }
            catch
            {
                _bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            }

            _discoveredDevices = new List<AndroidBleDevice>();
        }

        /// <summary>
        ///  移除事件绑定
        /// </summary>
        void RemoveEventHandlers()
        {
            System.Console.WriteLine("::RemoveEventHandlers.::start");
            if (_discoveredDevices == null)
                return;

            // Iterates over a copy, so the loop is unaffected if the list changes meanwhile. The
            // connected device is not in this list and keeps its handlers, so its disconnect still
            // clears ConnectedDevice.
            foreach (AndroidBleDevice device in _discoveredDevices.ToList())
            {
                device.Connected -= OnDeviceConnected;
                device.Disconnected -= OnDeviceDisconnected;
            }

            System.Console.WriteLine("::RemoveEventHandlers.::end");
        }

        public void Disconnect()
        {
            System.Console.WriteLine("::Disconnect.::start");

            // The disconnect is asynchronous: the discovered list is cleared at once, while the
            // connected slot is cleared when the device's Disconnected event arrives.
            if (_connecteDevice != null)
                _connecteDevice.DisconnectDroid();
            ClearDiscoveredDevices();

            System.Console.WriteLine("::Disconnect.::end");
        }

        public BluetoothGattCharacteristic GetGattCharacteristic(string serviceUuid, string characteristicUuid)
        {
            // Null when nothing is connected; otherwise the lookup needs the device to have
            // finished service discovery.
            if (_connecteDevice == null)
                return null;

            return _connecteDevice.GetGattCharacteristic(serviceUuid, characteristicUuid);
        }

        /// <summary>
        ///   获取扫描蓝牙后触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {

            System.Console.WriteLine("::OnDeviceDiscovered.::start");

            // The sender is the platform BluetoothDevice; a new wrapper is made on every report
            // with no check for an entry of the same MacAddress, so a device reported twice
            // appears twice.
            var device = new AndroidBleDevice((BluetoothDevice)sender);
            device.Connected += OnDeviceConnected;
            device.Disconnected += OnDeviceDisconnected;
            _discoveredDevices.Add(device);

            EventHandler<DeviceDiscoveredEventArgs> handler = DeviceDiscovered;
            if (handler != null)
                handler(sender, new DeviceDiscoveredEventArgs(device, e.AdvertisementData, e.RSSI));

            System.Console.WriteLine("::OnDeviceDiscovered.::end");
        }

        /// <summary>
        ///   设备断开连接时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnDeviceDisconnected(object sender, EventArgs e)
        {

            System.Console.WriteLine("::OnDeviceDisconnected.::start");

            var device = sender as AndroidBleDevice;
            if (device != null)
            {
                // Unhooked so later events from this wrapper no longer reach the adapter.
                device.Connected -= OnDeviceConnected;
                device.Disconnected -= OnDeviceDisconnected;
                if (_connecteDevice == device)
                    _connecteDevice = null;
            }
            // Raised even when the sender is not an AndroidBleDevice; the args then carry null.
            EventHandler<DeviceConnectionEventArgs> handler = DeviceDisconnected;
            if (handler != null)
                handler(this, new DeviceConnectionEventArgs(device));

            System.Console.WriteLine("::OnDeviceDisconnected.::end");
        }

        /// <summary>
        ///    设备连接时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnDeviceConnected(object sender, EventArgs e)
        {

            System.Console.WriteLine("::OnDeviceConnected.::start");

            var device = (AndroidBleDevice)sender;
            // A second device connecting replaces the slot without disconnecting the first.
            _connecteDevice = device;
            // Removing it keeps RemoveEventHandlers and ClearDiscoveredDevices from detaching it,
            // so its later Disconnected still reaches OnDeviceDisconnected.
            _discoveredDevices.Remove(device);

        
            EventHandler<DeviceConnectionEventArgs> handler = DeviceConnected;
            if (handler != null)
                handler(this, new DeviceConnectionEventArgs(device));

            System.Console.WriteLine("::OnDeviceConnected.::end");
        }

        public void ClearDiscoveredDevices()
        {
            // Unhook first, because after Clear the wrappers can no longer be reached to detach
            // them.
            RemoveEventHandlers();
            _discoveredDevices.Clear();
        }

        #endregion

    }
}
