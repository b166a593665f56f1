/*
 * Parameters for a GET of the week schedule, picked by BeginningOfWeek and Key and sent as a query
 * string. The date goes out in sortable form with its colons escaped, so T08:00:00 becomes
 * T08%3A00%3A00.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class ScheduleParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet/schedule";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public DateTime BeginningOfWeek { get; set; }

        public string Key { get; set; }

    }
}
