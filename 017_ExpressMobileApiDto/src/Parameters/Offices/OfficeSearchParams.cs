/*
 * Describes a POST to api/offices/search whose body holds the coordinates, address, distance,
 * Force and an OrderField. The address, verb and headers are JsonIgnore'd. It mirrors the location
 * fields of BaseJobParams, but has no RequiredParameter marks, no Filter, no Keywords and no
 * Ordering-typed field.
 */
using Express.MobileApi.Dto.Attributes;
using Express.MobileApi.Dto.Enums;
using Express.MobileApi.Dto.Jobs.Dfa;
using Express.MobileApi.Dto.Jobs.Params;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Interfaces.Shared;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Offices
{
    public class OfficeSearchParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/offices/search";

        private const HttpMethod Method = HttpMethod.Post;

        /// <summary>
        /// Coordinates and Distance are fully qualified so that the Shared types are used whatever
        /// the other imported namespaces contain.
        /// </summary>
        public Dto.Parameters.Shared.Coordinates Coordinates { get; set; }

        public string Address { get; set; }

        public Dto.Parameters.Shared.Distance Distance { get; set; }

        public bool Force { get; set; }

        public OrderField OrderField { get; set; }

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }
    }
}
