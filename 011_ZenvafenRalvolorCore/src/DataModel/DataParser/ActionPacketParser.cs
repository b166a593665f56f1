/*
 * Reads a small numeric reply after a zero status byte: a two-byte little-endian value when
 * DataLength is 3, or a single byte when it is 2, returned boxed as a ushort.
 */
using System.IO;

namespace Zenvafen.Ralvolor.Core.DataModel.DataParser
{
    class ActionPacketParser : IPacketParser
    {
        public object ParseData(IBluetoothPacket packet)
        {
            if (!IsPacketValie(packet))
            {
                // Invalid packets still yield a boxed ushort 0, so callers can always unbox the
                // result as ushort.
                return (ushort)0;
            }

            ushort ushortValue = 0;
            
            using (var msPayloadData = new MemoryStream(packet.Data))
            {
                using (var br = new BinaryReader(msPayloadData))
                {
                    byte statusByte = br.ReadByte();

                    if (statusByte == 0x00)
                    {
                        // status byte and ushort length
                        if (packet.DataLength == 3)
                        {
                            // Example: Data 00 10 27 gives 0x2710, which is 10000.
                            ushortValue = br.ReadUInt16();
                        }
                        else if (packet.DataLength == 2)
                        {
                            ushortValue = br.ReadByte();
                        }
                    }
                }
            }

            return ushortValue;
        }

        public bool IsPacketValie(IBluetoothPacket packet)
        {
            return packet.Data[0] == 0x00;
        }
    }
}
