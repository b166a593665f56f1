// Stand-in for android.bluetooth.BluetoothGattDescriptor (e.g. the client configuration 0x2902).
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        private byte[] value;

        /// <summary>
        /// Takes only the UUID; Android's constructor also takes the descriptor's permissions.
        /// </summary>
        public BluetoothGattDescriptor(UUID uuid)
        {
            Uuid = uuid;
        }

        public static IList<byte> EnableNotificationValue { get; } = new byte[] { 0x01, 0x00 };
        public static IList<byte> EnableIndicationValue { get; } = new byte[] { 0x02, 0x00 };
        public static IList<byte> DisableNotificationValue { get; } = new byte[] { 0x00, 0x00 };

        public UUID Uuid { get; }
        public BluetoothGattCharacteristic Characteristic { get; internal set; }

        public byte[] GetValue() => value?.ToArray();

        public bool SetValue(byte[] value)
        {
            this.value = value?.ToArray();
            return true;
        }
    }
}
