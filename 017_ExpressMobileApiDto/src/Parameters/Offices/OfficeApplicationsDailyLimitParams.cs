/*
 * Describes a GET to the fixed address api/offices/apply/today, which is a sub-path of the POST
 * address used by ApplyForOfficeParams.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Offices
{
    public class OfficeApplicationsDailyLimitParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/offices/apply/today";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Force is JsonIgnore'd here too, so this class has no serialized property.
        /// </summary>
        [JsonIgnore]
        public bool Force { get; set; }
    }
}
