/*
 * Parameters for a GET of one week's summary, shaped like ScheduleParams but using a different
 * address. BeginningOfWeek and Key go into the query string, and either is dropped when it is left
 * at DateTime.MinValue or null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class SingleSummaryParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet/week/summary";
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
