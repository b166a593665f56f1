/*
 * Video types; Orientation is the only member and is zero.
 */
namespace Express.MobileApi.Dto.Parameters.Videos.Enums
{
    public enum VideoType
    {
        Orientation = 0
    }
}
