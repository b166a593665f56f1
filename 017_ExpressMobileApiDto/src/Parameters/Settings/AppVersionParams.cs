/*
 * Describes a GET to api/appversion with the QueryString extension's output appended.
 * CurrentAppVersion and Force are the properties not marked JsonIgnore.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Settings
{
    public class AppVersionParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/appversion";

        private const HttpMethod Method = HttpMethod.Get;

        /// <summary>
        /// There is no initializer, so it is null unless set.
        /// </summary>
        public string CurrentAppVersion { get; set; }

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
