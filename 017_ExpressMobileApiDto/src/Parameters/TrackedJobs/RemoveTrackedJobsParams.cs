/*
 * Parameters for a DELETE that untracks jobs by the JobIds list inherited from
 * TrackedJobsParamsBase. Unlike the save and view classes, Endpoint runs the query builder, so
 * non-default, non-ignored properties go into the URL.
 */
using Express.MobileApi.Dto.Parameters.TrackedOffices;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedJobs
{
    public class RemoveTrackedJobsParams : TrackedJobsParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/trackedjobs/remove";
        private const HttpMethod Method = HttpMethod.Delete;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Delete;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

    }
}
