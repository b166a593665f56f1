/*
 * A video's title, New or Watched label, thumbnail and versions; only Versions is settable.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters.Videos.Enums;

namespace Express.MobileApi.Dto.Interfaces.Videos
{
    public interface IVideoDetails
    {
        string Title { get; }

        VideosLabel Label { get; }

        string ThumbnailUrl { get; }

        IEnumerable<IVideoVersions> Versions { get; set; }
    }
}
