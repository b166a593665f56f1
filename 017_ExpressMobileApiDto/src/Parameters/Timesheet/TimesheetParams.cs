/*
 * Parameters for a GET of a timesheet, picked by BeginningOfWeek and JobId, which Endpoint appends
 * as a query string. A JobId of 0 equals the int default and is left out of the URL entirely.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class TimesheetParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public DateTime BeginningOfWeek { get; set; }

        public int JobId { get; set; }
    }
}
