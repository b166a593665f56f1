/*
 * One video version: its resource version id and description.
 */
namespace Express.MobileApi.Dto.Interfaces.Videos
{
    public interface IVideoVersions
    {
        int ResourceVersionId { get; set; }

        string Description { get; set; }
    }
}
