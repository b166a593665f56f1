/*
 * Selects between the two image styles passed to GetRandomHopeImageName.
 */
namespace Express.Interfaces
{
    public enum HopeImageStyle
    {
        RoundedOpaque,
        RectangularTransparent
    };
}
