/*
 * Patient gender, with Undefined as the zero default.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    public enum Gender
    {
        Undefined,
        Man,
        Woman
    }
}
