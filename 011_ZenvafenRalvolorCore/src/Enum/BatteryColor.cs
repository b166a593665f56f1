/*
 * Battery indicator colours; White is the zero default.
 */
namespace Zenvafen.Ralvolor.Core.Enum
{
    public enum BatteryColor
    {
        White,
        Red
    }
}
