using System;
using System.Linq;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth
{
    /// <summary>
    /// Represent an abstract BLE device
    /// </summary>
    public abstract class BleDevice : IBleDevice
    {
        /// <summary>
        /// Platform adaptors implement discovery, reads, writes and notify/indicate setup; results
        /// come back through the protected On... raisers below.
        /// </summary>
        public abstract void DiscoverServices ();
        public abstract void DiscoverServices (string[] serviceUuids);
        public abstract void DiscoverServices (string serviceUuid);
        public abstract void DiscoverCharacteristics (IBleService service);
        public abstract void DiscoverCharacteristics (string[] characteristicUuids, IBleService service);
        public abstract void DiscoverCharacteristics (string characteristicUuid, IBleService service);
        public abstract void SetNotifyValue (IBleCharacteristic characteristic, bool enable);
        public abstract void SetIndicateValue (IBleCharacteristic characteristic, bool enable);
        public abstract void ReadValue (IBleCharacteristic characteristic);
        public abstract IBleService[] GetServices ();
        /// <summary>
        /// Receives the whole payload from WriteValue; this class does no splitting, so any
        /// chunking is up to the implementation.
        /// </summary>
        public abstract void WriteValueChunk (IBleCharacteristic characteristic, byte[] data);

        /// <summary>
        /// Occurs when a service is discovered
        /// </summary>
        public event EventHandler<ServiceDiscoveredEventArgs> ServiceDiscovered;

        /// <summary>
        /// Occurs when a characteristic is discovered
        /// </summary>
        public event EventHandler<CharacteristicDiscoveredEventArgs> CharacteristicDiscovered;

        /// <summary>
        /// Occurs when a characteristic is rewritten
        /// </summary>
        public event EventHandler<CharacteristicDataEventArgs> CharacteristicWritten;

        /// <summary>
        /// Occurs when a characteristic is read
        /// </summary>
        public event EventHandler<CharacteristicDataEventArgs> CharacteristicRead;

        /// <summary>
        /// Occurs when a characteristic is updated with notified value
        /// </summary>
        public event EventHandler<CharacteristicDataEventArgs> CharacteristicUpdateNofitication;

        /// <summary>
        /// Occurs when a descriptor is written
        /// </summary>
        public event EventHandler<CharacteristicDataEventArgs> DescriptorWritten;

        /// <summary>
        /// Gets whether the device is connected or not
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Virtual so a platform adaptor can take the name from the native device object instead of
        /// this stored value.
        /// </summary>
        public virtual string Name { get; set; }

        public virtual IBleIdentify Id { get; set; }

        /// <summary>
        /// Write a value to a characteristic
        /// </summary>
        /// <param name="characteristic">Characteristic to write</param>
        /// <param name="data">Data to write</param>
        public void WriteValue (IBleCharacteristic characteristic , byte[] data)
        {
            // Passes the caller's array straight through, with no copy and no length check.
            WriteValueChunk (characteristic , data);
        }

        /// <summary>
        /// Clear all event listeners
        /// </summary>
        public void Cleanup ()
        {
        }

        /// <summary>
        /// apply service was discovered
        /// </summary>
        protected void OnServicesDiscovered (object sender , ServiceDiscoveredEventArgs e)
        {
            // Copying the delegate to a local first means a subscriber that unsubscribes between
            // the null check and the call cannot cause a NullReferenceException. The other raisers
            // do the same.
            EventHandler<ServiceDiscoveredEventArgs> handler = ServiceDiscovered;

            if (handler != null) {
                handler(sender , e);
            }
        }

        /// <summary>
        /// apply characteristic was discovered
        /// </summary>
        protected void OnCharacteristicsDiscovered (object sender , CharacteristicDiscoveredEventArgs e)
        {
            EventHandler<CharacteristicDiscoveredEventArgs> handler = CharacteristicDiscovered;

            if (handler != null) {
                handler(sender , e);
            }
        }

        /// <summary>
        /// apply characteristic was written
        /// </summary>
        protected void OnCharacteristicWritten (object sender , CharacteristicDataEventArgs e)
        {
            EventHandler<CharacteristicDataEventArgs> handler = CharacteristicWritten;

            if (handler != null) {
                handler(sender , e);
            }
        }

        /// <summary>
        /// apply characteristic was read
        /// </summary>
        protected void OnCharacteristicRead (object sender , CharacteristicDataEventArgs e)
        {
            EventHandler<CharacteristicDataEventArgs> handler = CharacteristicRead;

            if (handler != null) {
                handler(sender , e);
            }
        }

        /// <summary>
        /// apply descriptor was written
        /// </summary>
        protected void OnDescriptorWritten (object sender , CharacteristicDataEventArgs e)
        {
            EventHandler<CharacteristicDataEventArgs> handler = DescriptorWritten;

            if (handler != null) {
                handler(this , e);
            }
        }

        /// <summary>
        /// apply characteristic update notification
        /// </summary>
        protected void OnCharacteristicUpdateNotification (object sender , CharacteristicDataEventArgs e)
        {

            // Event-channel updates, and updates with no value, reach subscribers as the same args
            // object. The Uuid comparison ignores case, so platforms that report upper-case UUIDs
            // still match.
            if (e.Characteristic.Uuid.Equals (Uuids.EventChannelCharacteristicUuid , StringComparison.OrdinalIgnoreCase) || e.Value== null) {
                // If it is the event channel, we pass it as it is
                var handler = CharacteristicUpdateNofitication;
                if (handler != null) {
                    handler (sender, e);
                }
                return;
            }

            // Else, we pass a copy of the value
            var updateHandler = CharacteristicUpdateNofitication;

            // The copy is made only when someone is listening, so unobserved notifications
            // allocate nothing.
            if (updateHandler != null) {
                // Each raise gets its own array, so a handler that keeps or changes the bytes
                // cannot touch the buffer the platform layer passed in.
                var result = e.Value.ToArray ();

                updateHandler (sender , new CharacteristicDataEventArgs (e.Device , e.Characteristic , result));
            }
        }

        protected void Disconnect ()
        {
        }
    }
}
