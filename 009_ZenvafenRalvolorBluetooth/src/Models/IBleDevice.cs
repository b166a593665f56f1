using System;
using Zenvafen.Ralvolor.Bluetooth.Events;

namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    /// <summary>
    /// Device-side contract. BleDevice is the shared base implementation.
    /// </summary>
    public interface IBleDevice
    {
        
        /// <summary>
        /// Gets whether the device is connected or not
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// The Ble Device Name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// The Ble Device Unique identifier
        /// </summary>
        IBleIdentify Id { get; }

        /// <summary>
        /// Occurs when a service is discovered
        /// </summary>
        event EventHandler<ServiceDiscoveredEventArgs> ServiceDiscovered;

        /// <summary>
        /// Occurs when a characteristic is discovered
        /// </summary>
        event EventHandler<CharacteristicDiscoveredEventArgs> CharacteristicDiscovered;

        /// <summary>
        /// Occurs when a characteristic is rewritten
        /// </summary>
        event EventHandler<CharacteristicDataEventArgs> CharacteristicWritten;

        /// <summary>
        /// Occurs when a characteristic is read
        /// </summary>
        event EventHandler<CharacteristicDataEventArgs> CharacteristicRead;

        /// <summary>
        /// Occurs when a characteristic is updated with notified value
        /// </summary>
        event EventHandler<CharacteristicDataEventArgs> CharacteristicUpdateNofitication;

        /// <summary>
        /// Occurs when a descriptor is written
        /// </summary>
        event EventHandler<CharacteristicDataEventArgs> DescriptorWritten;


        /// <summary>
        /// With no argument this discovers every service; the overloads limit discovery to the
        /// given UUIDs.
        /// </summary>
        void DiscoverServices();
        void DiscoverServices(string[] serviceUuids);
        void DiscoverServices(string serviceUuid);

        /// <summary>
        /// Results arrive through CharacteristicDiscovered, not as a return value.
        /// </summary>
        void DiscoverCharacteristics(IBleService service);
        void DiscoverCharacteristics(string[] characteristicUuids, IBleService service);
        void DiscoverCharacteristics(string characteristicUuid, IBleService service);

        /// <summary>
        /// Completion is reported through CharacteristicWritten.
        /// </summary>
        void WriteValue(IBleCharacteristic characteristic, byte[] data);
        void SetNotifyValue(IBleCharacteristic characteristic, bool enable);
        void SetIndicateValue(IBleCharacteristic characteristic, bool enable);
        /// <summary>
        /// The value arrives later through CharacteristicRead.
        /// </summary>
        void ReadValue(IBleCharacteristic characteristic);
        /// <summary>
        /// Returns the services known so far, which depends on discovery having run.
        /// </summary>
        IBleService[] GetServices();

        /// <summary>
        /// Clear all events
        /// </summary>
        void Cleanup();
    }
}
