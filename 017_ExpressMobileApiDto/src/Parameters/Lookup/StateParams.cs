/*
 * Describes a GET to api/lookup/states. CountryId is not placed in the path, so it can reach the
 * address only through what the QueryString extension appends.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Lookup
{
    public class StateParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/lookup/states";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// Defaults to 0 when not set.
        /// </summary>
        public int CountryId { get; set; }
    }
}
