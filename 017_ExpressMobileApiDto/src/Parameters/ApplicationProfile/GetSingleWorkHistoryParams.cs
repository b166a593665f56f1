/*
 * GET request for one work history entry; Endpoint replaces {Id} with Id, so Id 7 yields
 * api/profile/workhistory/7 and an unset Id yields api/profile/workhistory/0.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    public class GetSingleWorkHistoryParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/workhistory/{Id}";
        const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Also serialized, since it is not JsonIgnore.
        /// </summary>
        public int Id { get; set; }
    }
}
