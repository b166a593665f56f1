/*
 * Parameters for a PUT that replaces one day's events: Key and Day pick the day and Timeline lists
 * its events. It shares its address with GetDayParams but adds no query string, so only HttpMethod
 * tells the two requests apart.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class UpdateDayParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet/day";
        private const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Put;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public string Key { get; set; }

        public DateTime Day { get; set; }

        public List<TimelineEvent> Timeline { get; set; }

    }
}
