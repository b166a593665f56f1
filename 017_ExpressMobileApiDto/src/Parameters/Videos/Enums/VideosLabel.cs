/*
 * Whether a video is New (0, the default) or Watched (1).
 */
namespace Express.MobileApi.Dto.Parameters.Videos.Enums
{
    public enum VideosLabel
    {
        New = 0,
        Watched = 1
    }
}
