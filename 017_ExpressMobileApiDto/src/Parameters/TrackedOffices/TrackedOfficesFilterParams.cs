/*
 * Parameters for a GET that lists tracked offices, filtered by Status and written into the query
 * string by enum name. A Status at the enum's zero value and a false Force are both left out.
 */
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedOffices
{
    public class TrackedOfficesFilterParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/trackedoffices";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
        public TrackedOfficeStatus Status { get; set; }
    }
}
