using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zenvafen.Ralvolor.Bluetooth;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Ralvolor.Tests
{
    /// <summary>Test-side BLE adapter holding one simulated RALVOLOR device (portable tests).</summary>
    public class FakeBleAdapter : IBleAdapter
    {
        private readonly List<IBleDevice> _discovered = new List<IBleDevice>();
        public readonly FakeBleDevice Device;

        public FakeBleAdapter(RalvolorDeviceSimulator simulator, string name = "RALVOLOR 1")
        {
            Device = new FakeBleDevice(simulator, name, "AA:BB:CC:DD:EE:01");
        }

        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceConnectionEventArgs> DeviceConnected;
        public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
        public string Name => "test phone";
        public bool IsScanning { get; private set; }
        public IEnumerable<IBleDevice> DiscoveredDevices { get { lock (_discovered) return _discovered.ToArray(); } }
        public IBleDevice ConnectedDevice { get; private set; }
        public BluetoothAdapterStatus Status { get; set; } = BluetoothAdapterStatus.Enabled;

        public void StartScanDevices()
        {
            IsScanning = true;
            lock (_discovered)
                if (!_discovered.Contains(Device))
                    _discovered.Add(Device);
            // Sightings arrive later on another thread, as scan callbacks do.
            Task.Run(async () =>
            {
                await Task.Delay(100);
                if (IsScanning)
                    DeviceDiscovered?.Invoke(this, new DeviceDiscoveredEventArgs(Device, new Dictionary<string, object> { { "DeviceId", Device.Simulator.DeviceId } }, -50));
            });
        }

        public void StopScanDevices() { IsScanning = false; }

        public void ConnectToDevice(IBleDevice device)
        {
            ConnectedDevice = device;
            Task.Run(() =>
            {
                Device.IsConnected = true;
                DeviceConnected?.Invoke(this, new DeviceConnectionEventArgs(device));
                Device.RaiseServicesDiscovered();
            });
        }

        public void DisconnectDevice(IBleDevice device)
        {
            ConnectedDevice = null;
            Device.IsConnected = false;
        }

        public IBleDevice ConnectDeviceById(IBleIdentify identify) => throw new NotSupportedException();

        /// <summary>The link drops from the device side.</summary>
        public void DropLink()
        {
            Device.IsConnected = false;
            ConnectedDevice = null;
            DeviceDisconnected?.Invoke(this, new DeviceConnectionEventArgs(Device));
        }
    }

    public class FakeBleDevice : BleDevice
    {
        private class Characteristic : IBleCharacteristic { public string Uuid { get; set; } }
        private class Service : IBleService { public string Uuid { get; set; } public IBleCharacteristic[] Characteristics { get; set; } }
        private class Identify : IBleIdentify
        {
            public string Identifier { get; set; }
            public bool Equals(IBleIdentify other) => other != null && other.Identifier == Identifier;
        }

        private readonly IBleCharacteristic _command = new Characteristic { Uuid = Uuids.CtrlCmdCharacteristicUuid };
        private readonly IBleCharacteristic _reply = new Characteristic { Uuid = Uuids.CtrlCmdReplyCharacteristicUuid };
        private readonly object _order = new object();
        private Task _last = Task.CompletedTask;
        public readonly RalvolorDeviceSimulator Simulator;

        public FakeBleDevice(RalvolorDeviceSimulator simulator, string name, string address)
        {
            Simulator = simulator;
            Name = name;
            Id = new Identify { Identifier = address };
        }

        public void RaiseServicesDiscovered() => OnServicesDiscovered(this, new ServiceDiscoveredEventArgs(this, GetServices()));

        public override IBleService[] GetServices() =>
            new IBleService[] { new Service { Uuid = ServiceUuids.RalvolorCommandServiceUuid, Characteristics = new[] { _command, _reply } } };

        public override void SetNotifyValue(IBleCharacteristic characteristic, bool enable) =>
            Task.Run(() => OnDescriptorWritten(this, new CharacteristicDataEventArgs(this, characteristic, new byte[] { 1, 0 })));

        /// <summary>Replies arrive one after another on a worker, as notifications do.</summary>
        public override void WriteValueChunk(IBleCharacteristic characteristic, byte[] data)
        {
            if (!IsConnected || data == null)
                return;
            lock (_order)
                _last = _last.ContinueWith(_ =>
                {
                    foreach (var reply in Simulator.Answer(data))
                    {
                        if (!IsConnected)
                            return;
                        Thread.Sleep(2);
                        OnCharacteristicUpdateNotification(this, new CharacteristicDataEventArgs(this, _reply, reply));
                    }
                });
        }

        public override void DiscoverServices() { }
        public override void DiscoverServices(string[] serviceUuids) { }
        public override void DiscoverServices(string serviceUuid) { }
        public override void DiscoverCharacteristics(IBleService service) { }
        public override void DiscoverCharacteristics(string[] characteristicUuids, IBleService service) { }
        public override void DiscoverCharacteristics(string characteristicUuid, IBleService service) { }
        public override void SetIndicateValue(IBleCharacteristic characteristic, bool enable) { }
        public override void ReadValue(IBleCharacteristic characteristic) { }
    }
}
