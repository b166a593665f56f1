/*
 * Parameters for a POST that views tracked jobs by the inherited JobIds. It has the same shape as
 * SaveTrackedJobsParams apart from the address, and Endpoint adds no query string.
 */
using Express.MobileApi.Dto.Parameters.TrackedOffices;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedJobs
{
    public class ViewTrackedJobsParams : TrackedJobsParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/trackedjobs/view";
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
