/*
 * Parameters for a GET that lists tracked jobs, filtered by Status and sent as a query string. A
 * Status equal to the enum's zero value is omitted. A defined value is written by its member name,
 * because the query builder uses ToString.
 */
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedJobs
{
    public class TrackedJobsFilterParams : ITrackedJobsFilter, IEndpointDefinition
    {
        public const string EndpointAddress = "api/trackedjobs";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
        public TrackedJobStatus Status { get; set; }
    }
}
