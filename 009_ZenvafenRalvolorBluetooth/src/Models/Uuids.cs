/*
 * Holds the characteristic UUID strings, each built from a short hex code by
 * UuidConverter.GetUuid; BleDevice matches EventChannelCharacteristicUuid to pass notification
 * bytes on without copying them.
 */
namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    public static class Uuids
    {
        public static readonly string CtrlCmdCharacteristicUuid = UuidConverter.GetUuid("0001");
		public static readonly string MgntCmdCharacteristicUuid = UuidConverter.GetUuid("a9e0");
		public static readonly string MgntCmdReplyCharacteristicUuid = UuidConverter.GetUuid("4865");
		public static readonly string EventChannelCharacteristicUuid = UuidConverter.GetUuid("9f81");
		public static readonly string CtrlCmdReplyCharacteristicUuid =UuidConverter.GetUuid("0002");
    }
}
