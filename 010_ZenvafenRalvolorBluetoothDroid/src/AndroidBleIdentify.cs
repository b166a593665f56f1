/*
 * Identifies an Android BLE device by its MAC address, which serves as both the identifier and the
 * equality key.
 */
using Zenvafen.Ralvolor.Bluetooth.Models;

namespace Zenvafen.Ralvolor.Bluetooth.Droid
{
    public class AndroidBleIdentify : IBleIdentify
    {
        public string MacAddress { get; set; }
        public string Identifier
        {
            get { return MacAddress; }
        }

        public bool Equals(IBleIdentify bleIdentify)
        {
            return MacAddress.Equals(((AndroidBleIdentify) bleIdentify).MacAddress);
        }
    }
}
