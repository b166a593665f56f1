/*
 * Condition of a hand; Healthy is the zero default.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    public enum HandHealth
    {
        Healthy,
        Injured
    }
}
