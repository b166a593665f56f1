/*
 * Converts between raw byte buffers and BluetoothPacket objects: byte 0 carries the length, byte 1
 * the command and the rest the payload.
 */
using Zenvafen.Ralvolor.Core.DataModel;
using System;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    public class PacketHelper
    {
        public static BluetoothPacket ParseByteArray(byte[] buffer)
        {
            if (buffer == null ||
                buffer.Length < 2)
            {
                return null;
            }

            // The stored length is one more than the first byte and wraps from 255 to 0 through
            // the byte cast, in which case the packet drops its payload. For 3, 0x10, a, b, c this
            // gives DataLength 4, Command 0x10 and a three-byte payload.
            var DataLength = (byte)(buffer[0] + 1);
            var Command = buffer[1];

            byte[] Data = null;
            if (buffer.Length > 2)
            {
                Data = new byte[buffer.Length - 2];
                Array.Copy(buffer, 2, Data, 0, Data.Length);
            }

            return new BluetoothPacket(DataLength, Command, Data);
        }

        public static byte[] ConvertPacketToByteArray(BluetoothPacket command)
        {
            //invalid command
            if (command == null)
            {
                return null;
            }
            //invalid Data
            if ((command.Data != null && command.Data.Length != command.DataLength) ||
                (command.Data == null && command.DataLength != 0))
            {
                return null;
            }

            // The output is 2 + DataLength bytes, for example 5 for a 3-byte payload. A packet
            // with DataLength 0 and no payload yields just the two header bytes.
            var buffer = new byte[2 + command.DataLength];//data length and command are 2 bytes

            //data length
            buffer[0] = command.DataLength;
            //command
            buffer[1] = command.Command;
            //body data
            if (command.Data != null && command.Data.Length != 0)
            {
                Array.Copy(command.Data, 0, buffer, 2, command.DataLength);
            }
            
            return buffer;
        }
    }
}
