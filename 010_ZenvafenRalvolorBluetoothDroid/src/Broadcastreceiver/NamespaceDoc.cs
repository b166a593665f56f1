namespace Zenvafen.Ralvolor.Bluetooth.Broadcastreceiver
{
    // Named only in using directives (AndroidBleAdapter, AndroidBleDevice); no types of it are used.
    internal static class NamespaceDoc
    {
    }
}
