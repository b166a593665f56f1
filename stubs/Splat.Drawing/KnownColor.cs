// Stand-in for Splat.KnownColor (the named colours used here; values are looked up by name in System.Drawing).
namespace Splat
{
    public enum KnownColor
    {
        Black,
        SlateGray,
        Transparent
    }
}
