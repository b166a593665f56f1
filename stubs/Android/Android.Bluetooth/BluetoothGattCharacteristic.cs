// Stand-in for android.bluetooth.BluetoothGattCharacteristic: its value, descriptors and service.
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        private static int nextHandle;
        private readonly List<BluetoothGattDescriptor> descriptors = new List<BluetoothGattDescriptor>();
        private byte[] value;

        public BluetoothGattCharacteristic(UUID uuid)
        {
            Uuid = uuid;
            Handle = System.Threading.Interlocked.Increment(ref nextHandle);
        }

        internal BluetoothGattCharacteristic(UUID uuid, BluetoothGattService service, byte[] value) : this(uuid)
        {
            Service = service;
            this.value = value;
        }

        public UUID Uuid { get; }
        public int Handle { get; }
        public BluetoothGattService Service { get; internal set; }
        public GattWriteType WriteType { get; set; } = GattWriteType.Default;
        /// <summary>
        /// Defaults to Read, Write and Notify and can be changed; on Android the properties are
        /// fixed by the constructor's properties argument.
        /// </summary>
        public GattProperty Properties { get; set; } = GattProperty.Read | GattProperty.Write | GattProperty.Notify;

        public byte[] GetValue() => value?.ToArray();

        public bool SetValue(byte[] value)
        {
            this.value = value?.ToArray();
            return true;
        }

        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));

        public bool AddDescriptor(BluetoothGattDescriptor descriptor)
        {
            descriptor.Characteristic = this;
            descriptors.Add(descriptor);
            return true;
        }
    }
}
