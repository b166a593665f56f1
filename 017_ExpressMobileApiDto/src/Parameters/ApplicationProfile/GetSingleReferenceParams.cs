/*
 * GET request for one reference whose Endpoint fills the {Id} placeholder. For example, Id 42
 * gives api/profile/reference/42, and an unset Id gives api/profile/reference/0.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    public class GetSingleReferenceParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/reference/{Id}";
        const HttpMethod Method = HttpMethod.Get;

        /// <summary>
        /// Not JsonIgnore, so Id is serialized as well as placed in the path.
        /// </summary>
        public int Id { get; set; }
        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }
}
