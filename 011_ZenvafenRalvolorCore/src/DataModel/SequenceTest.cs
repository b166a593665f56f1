/*
 * Order of measurements across hands; Undefined means not chosen.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    public enum SequenceTest
    {
        Undefined,
        Consecutive,
        Alternative
    }
}
