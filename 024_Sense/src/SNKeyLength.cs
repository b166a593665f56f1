/*
 * Two enums whose values are the lengths themselves: SNKeyLength runs from 16 to 32 in steps of
 * four, and SNKeyNumLength is 4, 8 or 12.
 */
using System;
using Android.App;
using static System.Collections.Specialized.BitVector32;

namespace Sense
{
    #region enum SNKeyLength, SNKeyNumLength
    // ArrayLength-Flags für den Schlüssel
    public enum SNKeyLength
    {
        SN16 = 16,
        SN20 = 20,
        SN24 = 24,
        SN28 = 28,
        SN32 = 32
    }

    // ArrayLength-Flags für die Schlüsselnummer
    public enum SNKeyNumLength
    {
        SN4 = 4,
        SN8 = 8,
        SN12 = 12
    }
    #endregion
}
