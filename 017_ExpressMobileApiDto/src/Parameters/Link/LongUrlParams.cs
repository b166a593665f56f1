/*
 * Describes a GET to a short path outside the api/ prefix. The {Id} in r/{Id} is replaced by Id,
 * so Id 7 yields r/7.
 */
using Express.MobileApi.Dto.Attributes;
using Express.MobileApi.Dto.Converters;
using Express.MobileApi.Dto.Enums;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Link
{
    public class LongUrlParams : IEndpointDefinition
    {
        public const string EndpointAddress = "r/{Id}";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// When left unset, Id is 0 and the address becomes r/0.
        /// </summary>
        public int Id { get; set; }
    }
}
