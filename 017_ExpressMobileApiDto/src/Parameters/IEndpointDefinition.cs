using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters
{
    /// <summary>
    /// Values are not sequential flags; Get is 0 and Put is 2.
    /// </summary>
    public enum HttpMethod
    {
        Get = 0,
        Post = 1,
        Put = 2,
        Delete = 4,
        Patch = 8,
    }

    /// <summary>
    /// Describes one API call as its endpoint, method and headers.
    /// </summary>
    public interface IEndpointDefinition
    {
        string Endpoint { get; }

        /// <summary>
        /// Http request METHOD
        /// </summary>
        HttpMethod HttpMethod { get; }

        IDictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Flag is used when explicit cancel is needed
        /// when new HttpRequest is created while GET, POST is running
        /// </summary>
        bool Force { get; set; }
    }
}
