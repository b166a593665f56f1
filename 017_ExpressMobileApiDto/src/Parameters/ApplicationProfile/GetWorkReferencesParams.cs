/*
 * GET request for the profile's references; Endpoint is the fixed address followed by whatever the
 * QueryString extension builds from this instance.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    public class GetWorkReferencesParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/references";
        const HttpMethod Method = HttpMethod.Get;

        /// <summary>
        /// Recomputed on every read, so it reflects the current property values.
        /// </summary>
        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }
}
