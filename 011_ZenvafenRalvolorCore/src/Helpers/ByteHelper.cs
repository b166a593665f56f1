/*
 * Builds a random string of four uppercase two-digit hex bytes joined by colons, such as
 * 0A:FF:12:C3, seeded from the clock.
 */
using System;
using System.Linq;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    public static class ByteHelper
    {
        public static string GenerateRandomMacAddress()
        {
            var mac = new byte[4];
            new Random((int)DateTime.Now.Ticks).NextBytes(mac);
            return string.Join(":", mac.Select(z => z.ToString("X2")).ToArray());
        }
    }
}
