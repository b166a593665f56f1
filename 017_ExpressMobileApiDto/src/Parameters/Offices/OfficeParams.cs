/*
 * Describes a GET for one office. The {Id} in api/offices/{Id} is replaced by Id, so 42 gives
 * api/offices/42.
 */
using Express.MobileApi.Dto.Attributes;
using Express.MobileApi.Dto.Converters;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Offices
{
    public class OfficeParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/offices/{Id}";

        private const HttpMethod Method = HttpMethod.Get;

        /// <summary>
        /// Unlike the lookup classes, nothing is appended after the path.
        /// </summary>
        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// When left unset, Id is 0 and the address becomes api/offices/0.
        /// </summary>
        public int Id { get; set; }
    }
}
