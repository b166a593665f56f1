/*
 * Carries the result of a characteristic read, write, notification or descriptor write: the
 * device, the characteristic, the bytes and an optional error text. The four constructors cover no
 * value, value only, value with error and error only, and each one sets all four properties,
 * leaving any part it does not take as null.
 */
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Events
{
    public class CharacteristicDataEventArgs
    {
        public CharacteristicDataEventArgs(IBleDevice device, IBleCharacteristic characteristic )
        {
            Device = device;
            Characteristic = characteristic;
            Value = null;
            Error = null;
        }

        public CharacteristicDataEventArgs(IBleDevice device, IBleCharacteristic characteristic ,byte[] value)
        {
            Device = device;
            Characteristic = characteristic;
            Value = value;
            Error = null;
        }
        public CharacteristicDataEventArgs(IBleDevice device, IBleCharacteristic characteristic , byte[] value , string error)
        {
            Device = device;
            Characteristic = characteristic;
            Value = value;
            Error = error;
        }
        /// <summary>
        /// Error-only form: Value stays null, so a handler can tell a failure by a non-null Error
        /// with no bytes.
        /// </summary>
        public CharacteristicDataEventArgs(string error, IBleDevice device, IBleCharacteristic characteristic )
        {
            Device = device;
            Characteristic = characteristic;
            Value = null;
            Error = error;
        }
        public IBleDevice Device { get; set; }
        public IBleCharacteristic Characteristic { get; set; }
        public byte[] Value { get; set; }
        public string Error { get; set; }  
    }
}
