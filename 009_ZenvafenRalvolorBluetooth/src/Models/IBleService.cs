/*
 * A discovered service: its UUID string and the characteristics found under it.
 */
namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    public interface IBleService
    {
        string Uuid { get; }

        IBleCharacteristic[] Characteristics { get; }

    }
}    
