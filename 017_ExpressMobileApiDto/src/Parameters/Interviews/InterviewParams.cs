/*
 * Interview lookups over GET. InterviewParams targets the list address, while
 * InterviewDetailsParams puts Key into the {Key} segment and then appends the QueryString()
 * result.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Interviews
{

    public class InterviewDetailsParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/interviews/{Key}";
        private const HttpMethod Method = HttpMethod.Get;

        /// <summary>
        /// Key "abc" gives api/interviews/abc. string.Replace with a null Key removes the
        /// placeholder, giving api/interviews/. Key is not URL-encoded here.
        /// </summary>
        [JsonIgnore] public string Endpoint => EndpointAddress.Replace("{Key}", Key) + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public string Key { get; set; }
    }

    public class InterviewParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/interviews";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }


}
