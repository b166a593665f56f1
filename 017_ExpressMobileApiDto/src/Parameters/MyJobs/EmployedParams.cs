/*
 * Describes a GET to api/myjobs with the QueryString extension's output appended. MyJobtype and
 * Force are the properties not marked JsonIgnore.
 */
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.MyJobs
{
    public class EmployedParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/myjobs";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// When left unset, it holds the zero value of MyJobType.
        /// </summary>
        public MyJobType MyJobtype { get; set; }
    }
}
