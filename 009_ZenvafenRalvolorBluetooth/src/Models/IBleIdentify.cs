/*
 * Device identifier as a string, plus an equality check against another identifier.
 */
namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    public interface IBleIdentify
    {
        string Identifier { get; }
        bool Equals (IBleIdentify bleIdentify);
    }
}
