/*
 * Describes a GET to api/timecard with the QueryString extension's output appended.
 * BeginningOfWeek, Key and Force are the properties not marked JsonIgnore.
 */
using Newtonsoft.Json;
using System;

namespace Express.MobileApi.Dto.Parameters.TimeCard
{
    public class TimeCardParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timecard";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// When left unset, it holds default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime BeginningOfWeek { get; set; }

        public string Key { get; set; }
    }
}
