/*
 * Minimal characteristic contract: only its UUID string, which notification routing compares
 * case-insensitively.
 */
namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    public interface IBleCharacteristic
    {
        string Uuid { get; }

    }
}
