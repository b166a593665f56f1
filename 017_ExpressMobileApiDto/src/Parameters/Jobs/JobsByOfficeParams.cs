/*
 * Builds a GET request whose address embeds an office number. The {Id} placeholder is filled from
 * SiteCtlNum, so 1234 gives api/jobs/office/1234.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Jobs
{
    public class JobsByOfficeParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/jobs/office/{Id}";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", SiteCtlNum.ToString());

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// When left unset it is 0, and the address becomes api/jobs/office/0.
        /// </summary>
        public int SiteCtlNum { get; set; }
    }
}
