/*
 * Adapts an Android BluetoothGattCharacteristic to IBleCharacteristic, reading and writing its
 * locally held value as bytes or UTF-8 text. Setting a value only changes the local copy;
 * AndroidBleDevice.WriteValueChunk sends it over GATT.
 */
using Android.Bluetooth;
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Droid
{
    /// <summary>
    ///   AndroidBleCharacteristic
    /// </summary>
    public class AndroidBleCharacteristic : IBleCharacteristic
    {
        /// <summary>
        /// Taken once from the first characteristic; Update does not change it.
        /// </summary>
        readonly string _uuid;

        public AndroidBleCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            _uuid = characteristic.Uuid.ToString();
            Characteristic = characteristic;
        }

        /// <summary>
        ///  获取或者设置 BluetoothGattCharacteristic
        /// </summary>
        public BluetoothGattCharacteristic Characteristic { get; set; }

        public string Data
        {
            // Decodes whatever bytes the platform object holds; invalid UTF-8 sequences come back
            // as replacement characters.
            get { return System.Text.Encoding.UTF8.GetString(GetValue()); }
            set
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(value);
                SetValue(data);
            }
        }

        public string Uuid
        {
            get { return _uuid; }
        }

      

        /// <summary>
        ///   获取 字节数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetValue()
        {
            return Characteristic.GetValue();
        }

        /// <summary>
        ///     设置字节数据
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(byte[] value)
        {
            Characteristic.SetValue(value);
        }

        public void Update(BluetoothGattCharacteristic characteristic)
        {
            // Swaps the platform object, for example for the one given in a descriptor-write
            // result, so later GetValue reads from it.
            Characteristic = characteristic;
        }
    }
}
