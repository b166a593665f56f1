using System;

namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    public static class Extensions
    {
        private const string IdFormat = "{0}{1}-0000-1000-8000-00805f9b34fb";

        /// <summary>
        /// Convert a uuid string to Guid
        /// </summary>
        /// <param name="uuid">Uuid string</param>
        /// <returns>The Guid</returns>
        public static Guid ToGuid (this string uuid)
        {
            // A 4-digit short id is expanded onto the Bluetooth base UUID, e.g. "180d" becomes
            // "0000180d-0000-1000-8000-00805f9b34fb". A null input throws here.
            if (uuid.Length == 4) {
                uuid = string.Format (IdFormat , "0000" , uuid);
            } else if (uuid.Length == 8) {
                // An 8-digit id fills the whole first group, e.g. "1234abcd" becomes
                // "1234abcd-0000-1000-8000-00805f9b34fb".
                uuid = string.Format (IdFormat , uuid , "");
            }

            // Any other length must already be in the 36-character hyphenated form, or ParseExact
            // throws FormatException.
            return Guid.ParseExact (uuid , "d");
        }
    }
}
