/*
 * Device reply: command byte, payload bytes and their declared length.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    public interface IBluetoothPacket
    {
        byte DataLength { get; }
        byte Command { get; }
        byte[] Data { get; }
    }
}
