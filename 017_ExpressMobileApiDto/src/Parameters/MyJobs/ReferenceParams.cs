/*
 * Describes a GET to api/myjobs/{Key}. The placeholder is replaced by Key, so "abc" gives
 * api/myjobs/abc, and then the QueryString extension's output is appended.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.MyJobs
{
    public class ReferenceParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/myjobs/{Key}";

        private const HttpMethod Method = HttpMethod.Get;

        /// <summary>
        /// Key is inserted as given, and a null Key makes string.Replace remove the placeholder,
        /// leaving api/myjobs/.
        /// </summary>
        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Key}", Key) + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public string Key { get; set; }
    }
}
