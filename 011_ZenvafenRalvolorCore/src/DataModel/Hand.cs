/*
 * Which hand is tested; Undefined, the zero value, means unset.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public enum Hand
    {        
        Undefined,
        Left,
        Right
    }
}
