/*
 * Parameters for a POST that saves tracked jobs by the JobIds list inherited from
 * TrackedJobsParamsBase. Endpoint is the bare address, so nothing is added to the URL.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedJobs
{
    public class SaveTrackedJobsParams : TrackedJobsParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/trackedjobs/save";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

    }
}
