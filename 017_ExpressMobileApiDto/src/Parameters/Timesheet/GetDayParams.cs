/*
 * Parameters for a GET of one timesheet day, picked by Key and ShiftStart, which Endpoint appends
 * as a query string. A ShiftStart left at DateTime.MinValue equals the default and is omitted from
 * the URL.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class GetDayParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet/day";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public string Key { get; set; }

        public DateTime ShiftStart { get; set; }

    }
}
