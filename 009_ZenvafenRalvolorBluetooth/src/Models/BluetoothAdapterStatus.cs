/*
 * States the local Bluetooth hardware can report through IBleAdapter.Status.
 */
namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    public enum BluetoothAdapterStatus
    {
        NotSupported,
        Disabled,
        Enabled
    }
}
