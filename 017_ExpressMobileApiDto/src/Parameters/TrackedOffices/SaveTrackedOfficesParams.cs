/*
 * Parameters for a POST that saves tracked offices by the SiteCtlnums list inherited from
 * TrackedOfficesParamsBase. Endpoint is the bare address, so nothing is appended to the URL.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedOffices
{
    public class SaveTrackedOfficesParams : TrackedOfficesParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/trackedoffices/save";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

    }
}
