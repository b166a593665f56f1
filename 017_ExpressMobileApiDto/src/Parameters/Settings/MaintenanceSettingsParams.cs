/*
 * Describes a GET to the fixed address api/settings/maintenance with nothing appended. Force is
 * the only property not marked JsonIgnore.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Settings 
{
    public class MaintenanceSettingsParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/settings/maintenance";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
