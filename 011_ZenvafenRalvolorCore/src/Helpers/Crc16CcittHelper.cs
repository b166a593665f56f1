/*
 * Computes a 16-bit CRC bit by bit, most significant bit first, with polynomial 0x1021, start
 * value 0xFFFF, no reflection and no final XOR. The overloads without offsets cover the whole
 * array, and GetCrcBytes returns the result as two bytes in BitConverter's platform byte order.
 */
using System;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    public static class Crc16CcittHelper
    {
        private const ushort Polynomial = 0x1021;// 4129
        private const ushort InitialRemainder = 0xFFFF;
        private const ushort Width = (8 * 2);
        private const byte NumberOfBitInByte = 8;
        
        public static ushort CalculateCrc(byte[] data)
        {
            return CalculateCrc(data, 0, data.Length);
        }

        public static ushort CalculateCrc(byte[] data, int startOffset, int endOffset)
        {
            var remainder = InitialRemainder;
            // endOffset is exclusive, and an empty range returns 0xFFFF unchanged.
            for (int index = startOffset; index < endOffset; index++)
            {
                // Each byte enters the top 8 bits, so 0x01 turns 0xFFFF into 0xFEFF before the
                // eight shift steps.
                remainder ^= (ushort)(data[index] << (Width - NumberOfBitInByte));
                for (var bit = NumberOfBitInByte; bit > 0; --bit)
                {
                    if ((remainder & 0x8000) > 0)
                    {
                        remainder = (ushort)((remainder << 1) ^ Polynomial);
                    }
                    else
                    {
                        remainder = (ushort)(remainder << 1);
                    }
                }
            }
            return remainder;
        }

        public static byte[] GetCrcBytes(byte[] data)
        {
            return GetCrcBytes(data, 0, data.Length);
        }

        public static byte[] GetCrcBytes(byte[] data, int startOffset, int endOffset)
        {
            return BitConverter.GetBytes(CalculateCrc(data, startOffset, endOffset));
        }
    }
}
