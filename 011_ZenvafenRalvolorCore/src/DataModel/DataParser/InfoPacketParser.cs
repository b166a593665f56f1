/*
 * Returns the text after a zero status byte, or null when the status is non-zero or the payload is
 * empty.
 */
using System.IO;
using Zenvafen.Ralvolor.Core.DataModel;

namespace Zenvafen.Ralvolor.Core.DataModel.DataParser
{
    class InfoPacketParser : IPacketParser
    {
        public object ParseData(IBluetoothPacket packet)
        {
            if (!IsPacketValie(packet))
            {
                return null;
            }

            string stringValue = null;

            using (var msPayloadData = new MemoryStream(packet.Data))
            {
                using (var br = new BinaryReader(msPayloadData))
                {
                    br.ReadByte();
                    // ReadChars counts characters, not bytes, and decodes as UTF-8, which is
                    // BinaryReader's default; DataLength 9 asks for 8 characters.
                    stringValue = new string(br.ReadChars(packet.DataLength - 1));
                }
            }

            return stringValue;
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
