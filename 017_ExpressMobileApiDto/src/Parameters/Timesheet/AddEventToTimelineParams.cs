/*
 * Parameters for a POST that adds one TimelineEvent to the shift picked by Key and ShiftStart.
 * Endpoint is the bare address and never runs the query builder, so none of these values are
 * appended to the URL.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class AddEventToTimelineParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet/event";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public DateTime ShiftStart { get; set; }

        public string Key { get; set; }

        public TimelineEvent TimelineEvent { get; set; }

    }
}
