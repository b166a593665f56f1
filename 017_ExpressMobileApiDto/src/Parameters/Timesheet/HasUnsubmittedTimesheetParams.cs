/*
 * Parameters for a GET that asks about unsubmitted timesheets. Force is the only property the
 * query builder can emit, so Endpoint stays the bare address unless Force is true, which adds
 * ?parameters.Force=True.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class HasUnsubmittedTimesheetParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheets/unsubmitted";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
