/*
 * Parameters for a POST that submits the week starting at BeginningOfWeek for Key, together with
 * an AttestationId. Endpoint is the bare address, so none of these values are appended to the URL.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class SubmitWeekParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet/week/submit";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public DateTime BeginningOfWeek { get; set; }

        public string Key { get; set; }

        public int AttestationId { get; set; }

    }
}
