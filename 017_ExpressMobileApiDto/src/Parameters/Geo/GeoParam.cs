/*
 * Two geographic lookups over GET. GeoAutocompleteParams carries a free-text Location and
 * GeoLocationParams carries a PlaceId. Each appends the instance's QueryString() result to its own
 * address.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Geo
{
    public class GeoAutocompleteParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/geo/autocomplete";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Free text, null until set; nothing here rejects an empty or missing value.
        /// </summary>
        public string Location { get; set; }
    }


    public class GeoLocationParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/geo/location";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Null until set; no check here rejects a missing id.
        /// </summary>
        public string PlaceId { get; set; }

    }
}
