/*
 * POST request recording that an interview was requested, carrying the office id and a Channel
 * enum value in the body; the routing members are JsonIgnore.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters.Activity.Enums;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Activity
{
    public class InterviewRequestedParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/activities/interviewRequested";
        const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// OfficeId is a non-nullable int, so an unset value sends 0.
        /// </summary>
        public int OfficeId { get; set; }
        public Channel Channel { get; set; }
    }
}
