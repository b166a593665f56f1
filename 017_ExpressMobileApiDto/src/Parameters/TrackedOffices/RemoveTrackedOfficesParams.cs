/*
 * Parameters for a DELETE that untracks offices by the SiteCtlnums list inherited from
 * TrackedOfficesParamsBase. Unlike the save class's bare address, Endpoint runs the query builder.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedOffices
{
    public class RemoveTrackedOfficesParams : TrackedOfficesParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/trackedoffices/remove";
        private const HttpMethod Method = HttpMethod.Delete;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Delete;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

    }
}
