/*
 * POST request logging that jobs were shared: JobIds lists the job ids and SharedWith is a free
 * string; the routing members are JsonIgnore.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Activity
{
    public class ShareJobActivityParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/activity/sharejobs";
        const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Any IEnumerable&lt;int&gt; is accepted; Json.NET writes it as a JSON array.
        /// </summary>
        public IEnumerable<int> JobIds { get; set; }
        public string SharedWith { get; set; }
    }
}
