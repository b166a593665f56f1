/*
 * Describes a POST to api/offices/apply that carries the SiteCtlNums values and Force in the body.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Offices
{
    public class ApplyForOfficeParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/offices/apply";

        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// Null until assigned, and nothing here checks for null, empty or duplicate entries.
        /// </summary>
        public IEnumerable<int> SiteCtlNums { get; set; }
    }
}
