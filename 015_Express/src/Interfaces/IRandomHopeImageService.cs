/*
 * Declares returning an image name string for a given HopeImageStyle.
 */
namespace Express.Interfaces
{
    public interface IRandomHopeImageService
    {
        string GetRandomHopeImageName(HopeImageStyle imageStyle);
    }
}
