/*
 * Decodes a measurement-data reply into a tuple of the block index and a list of force values,
 * each a little-endian unsigned 16-bit reading divided by 1000.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zenvafen.Ralvolor.Core.DataModel.DataParser
{
    class DataPacketParser : IPacketParser
    {
        const byte MaxValue = 0xFF;

        public object ParseData(IBluetoothPacket packet)
        {
            if (!IsPacketValie(packet))
            {
                return null;
            }

            // The two header bytes (status and index) are excluded and each sample takes two
            // bytes, so DataLength 18 gives 8 samples, matching the eight slots per index in
            // Measurement.AddData.
            int totalDataCount = (packet.DataLength - 2) / 2;

            if (totalDataCount < 1)
            {
                return null;
            }

            using (var msPayloadData = new MemoryStream(packet.Data))
            {
                using (var br = new BinaryReader(msPayloadData))
                {
                    br.ReadByte();
                    byte index = br.ReadByte();

                    var datas = new List<float>(totalDataCount);

                    for (int i = 0; i < totalDataCount; i++)
                    {
                        // 1 grame = 1/1000  10G = 0.01 kg => 1000 * 0.01
                        // Ex if total is 500g -> 500/1000
                        datas.Add((float)(br.ReadUInt16() * 1.0 / 1000));
                    }

                    return new Tuple<byte, List<float>>(index, datas);
                }
            }
        }

        public bool IsPacketValie(IBluetoothPacket packet)
        {
            // Data[2] and Data[3] are the first sample's bytes, so a packet whose first sample is
            // 0xFFFF is rejected.
            return packet?.Data != null && packet.Data.Length >= 3 && (packet.Data[2] != MaxValue || packet.Data[3] != MaxValue);
        }
    }
}
