/*
 * Describes a GET to api/lookup/certificates, with the QueryString extension's output for this
 * object appended to the constant. Force is the only property not marked JsonIgnore.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Lookup
{
    public class CertificatesParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/lookup/certificates";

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
