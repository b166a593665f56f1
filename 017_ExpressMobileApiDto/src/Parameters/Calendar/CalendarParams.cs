/*
 * GET request to the ical address carrying start and end dates, an address and a title, with the
 * QueryString() result appended to the address.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Calendar
{
    public class CalendarParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/calendar/ical";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// DateTime is non-nullable, so an unset date is DateTime.MinValue rather than absent.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Address { get; set; }
        public string Title { get; set; }
    }
}
