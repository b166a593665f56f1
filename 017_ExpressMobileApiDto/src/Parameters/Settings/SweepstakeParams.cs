/*
 * Describes a GET to the fixed address api/settings/sweepstake. The address, verb, headers and
 * Force are all JsonIgnore'd, so no property is serialized.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Settings
{
    /// <summary>
    /// Parameters for getting misk, web based, sweepstake details.
    /// </summary>
    public class SweepstakeParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/settings/sweepstake";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Callers can still set Force even though the JSON output omits it.
        /// </summary>
        [JsonIgnore]
        public bool Force { get; set; }
    }
}
