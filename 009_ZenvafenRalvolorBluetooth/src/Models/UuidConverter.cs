/*
 * Expands a short hex code into a full lowercase UUID string by adding it to hex 30550000 and
 * appending a fixed suffix, so "0001" gives 30550001-aa8e-11e6-80f5-76304dec7eb7.
 */
using System.Globalization;

namespace Zenvafen.Ralvolor.Bluetooth.Models
{
	static class UuidConverter
	{
        public static string GetUuid(string shortUuid)
        {
			long offset = long.Parse ("30550000", NumberStyles.HexNumber);
            long baseValue = long.Parse(shortUuid, NumberStyles.HexNumber);

            long sum = offset + baseValue;
			return sum.ToString("X8").ToLower () + "-aa8e-11e6-80f5-76304dec7eb7";
        }
	}
}
