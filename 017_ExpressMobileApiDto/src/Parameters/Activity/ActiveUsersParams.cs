/*
 * GET request for active users with an optional Days value. Endpoint is the bare address with no
 * query string appended, unlike GetWorkHistoriesParams.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Activity
{
    public class ActiveUsersParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/activity/activeusers";
        const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset.
        /// </summary>
        public int? Days { get; set; }
    }
}
