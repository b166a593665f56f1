// Stand-in for android.bluetooth.BluetoothGattService: a service and its characteristics.
using System.Collections.Generic;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattService : Java.Lang.Object
    {
        private readonly List<BluetoothGattCharacteristic> characteristics = new List<BluetoothGattCharacteristic>();

        /// <summary>
        /// Takes only the UUID, with Type settable and Primary by default; Android's constructor
        /// also takes the service type.
        /// </summary>
        public BluetoothGattService(UUID uuid)
        {
            Uuid = uuid;
        }

        public UUID Uuid { get; }
        public IList<BluetoothGattCharacteristic> Characteristics => characteristics;
        public GattServiceType Type { get; set; } = GattServiceType.Primary;
        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => characteristics.Find(c => c.Uuid.Equals(uuid));

        public bool AddCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            characteristic.Service = this;
            characteristics.Add(characteristic);
            return true;
        }
    }
}
