/*
 * GET request for all work history entries of the profile. Endpoint appends the result of the
 * QueryString extension on this instance to the fixed address.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    public class GetWorkHistoriesParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/workhistories";
        const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }
}
