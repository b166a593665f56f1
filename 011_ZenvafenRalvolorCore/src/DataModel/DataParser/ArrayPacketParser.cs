/*
 * Returns the payload bytes that follow a zero status byte, or null when the status is non-zero or
 * there is no payload byte.
 */
using System.IO;
using Zenvafen.Ralvolor.Core.DataModel;

namespace Zenvafen.Ralvolor.Core.DataModel.DataParser
{
    class ArrayPacketParser : IPacketParser
    {
        public object ParseData(IBluetoothPacket packet)
        {
            if (!IsPacketValie(packet))
            {
                return null;
            }

            byte[] arrayValue = null;

            using (var msPayloadData = new MemoryStream(packet.Data))
            {
                using (var br = new BinaryReader(msPayloadData))
                {
                    br.ReadByte();
                    // DataLength counts the status byte, so DataLength 5 yields the four bytes
                    // after it; ReadBytes returns fewer bytes if the array is shorter.
                    arrayValue = br.ReadBytes(packet.DataLength - 1);
                }
            }

            return arrayValue;
        }

        public bool IsPacketValie(IBluetoothPacket packet)
        {
            if (packet.Data[0] != 0x00 || packet.DataLength < 2)
            {
                return false;
            }
            return true;
        }
    }
}
