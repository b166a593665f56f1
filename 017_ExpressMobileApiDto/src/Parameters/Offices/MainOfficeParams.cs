/*
 * Describes a GET to api/offices/main with the QueryString extension's output appended. Force is
 * the only property not marked JsonIgnore.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Offices
{
    public class MainOfficeParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/offices/main";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
