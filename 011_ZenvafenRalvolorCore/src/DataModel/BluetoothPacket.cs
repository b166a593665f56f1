/*
 * Holds one packet as a length byte, a command byte and its own copy of the payload, all read-only
 * after construction. Data stays null when dataLength is 0 or data is null; otherwise it copies
 * all of data, whatever dataLength says.
 */
using System;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public class BluetoothPacket : IBluetoothPacket
    {

        public BluetoothPacket(byte dataLength, byte command, byte[] data)
        {
            DataLength = dataLength;
            Command = command;
            if(dataLength>0 && data != null)
            {
            Data = new byte[data.Length];
            Array.Copy(data, Data, data.Length);
            }
        }

        public byte DataLength
        {
            get;
            private set;
        }

        public byte Command
        {
            get;
            private set;
        }

        public byte[] Data
        {
            get;
            private set;
        }

  
    }
}
