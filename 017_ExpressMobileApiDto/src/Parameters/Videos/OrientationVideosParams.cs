/*
 * Parameters for a GET of orientation videos. Force is the only property the query builder can
 * emit, so Endpoint stays the bare address unless Force is true.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Videos
{
    public class OrientationVideosParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/videos/orientation";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
