/*
 * Parameters for a GET of one video's URL, picked by VideoResourceId, which Endpoint appends as a
 * query string. An id of 0 is the int default, so it is omitted.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Videos
{
    public class UrlParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/videos/url";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public int VideoResourceId { get; set; }
    }
}
