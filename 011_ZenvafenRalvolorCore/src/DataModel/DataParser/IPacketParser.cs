/*
 * Contract for reply decoders that PacketParserFactory picks by command byte.
 */
namespace Zenvafen.Ralvolor.Core.DataModel.DataParser
{
    interface IPacketParser
    {
        object ParseData(IBluetoothPacket packet);

        bool IsPacketValie(IBluetoothPacket packet);
    }
}
