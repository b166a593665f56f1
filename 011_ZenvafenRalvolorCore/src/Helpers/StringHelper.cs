/*
 * FormatWithNewLine turns each literal backslash-n pair into a newline. GetIdFromMacAddress
 * reduces a colon-separated hex address, or else a GUID string, to a 32-bit id, and returns 0 for
 * empty or unparsable input.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    public static class StringHelper
    {
        public static string FormatWithNewLine(string message)
        {
            return string.IsNullOrEmpty(message) ? message : message.Replace("\\n", "\n");
        }

        public static uint GetIdFromMacAddress(string macAddres)
        {
            if (string.IsNullOrEmpty(macAddres))
                return 0;

            byte[] buffer;
            long numberValueId;
            Guid deviceId;
            if (Int64.TryParse(macAddres.Replace(":", ""), NumberStyles.HexNumber, CultureInfo.CurrentCulture.NumberFormat, out numberValueId))
            {
                buffer = BitConverter.GetBytes(numberValueId);
            }
            else
            {
                if (Guid.TryParse(macAddres, out deviceId))
                    buffer = deviceId.ToByteArray();
                else
                    return 0;
            }
            // Takes the first four bytes and reverses them. On little-endian hardware,
            // 00:11:22:33:44:55 gives the bytes 55 44 33 22, which reverse to 22 33 44 55 and read
            // as 0x55443322.
            return BitConverter.ToUInt32(buffer.Take(4).Reverse().ToArray(), 0);
        }
    }
}
