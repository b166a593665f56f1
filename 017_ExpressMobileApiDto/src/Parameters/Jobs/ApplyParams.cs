/*
 * Describes a POST request to api/jobs/apply. The JsonIgnore'd members supply the address, verb
 * and headers, and the remaining properties, Force and JobIds, form the serialized body.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Jobs
{
    public class ApplyParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/jobs/apply";

        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// There is no initializer, so JobIds stays null until a caller assigns it.
        /// </summary>
        public IEnumerable<int> JobIds { get; set; }
    }
}
