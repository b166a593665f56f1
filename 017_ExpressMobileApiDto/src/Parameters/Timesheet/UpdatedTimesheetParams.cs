/*
 * Parameters for a POST that sends a whole TimesheetDocument plus its AddEventParms entries. It
 * goes to the same address TimesheetParams reads with GET, and Endpoint adds no query string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class UpdatedTimesheetParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timesheet";
        private const HttpMethod Method = HttpMethod.Post;

        public TimesheetDocument Timesheet { get; set; }

        public List<AddEventParms> AddedEvents { get; set; }

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
