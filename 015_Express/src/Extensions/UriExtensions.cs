using System;
using System.Linq;

namespace Express.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// The path of the uri without its last segment, e.g. "/location/job/" for
        /// "/location/job/123".
        /// </summary>
        public static string RelativePathByRemovingLastSegment(this Uri uri)
        {
            var segments = uri.IsAbsoluteUri ? uri.Segments : new Uri(new Uri("http://localhost"), uri).Segments;
            return string.Concat(segments.Take(Math.Max(segments.Length - 1, 0)));
        }
    }
}
