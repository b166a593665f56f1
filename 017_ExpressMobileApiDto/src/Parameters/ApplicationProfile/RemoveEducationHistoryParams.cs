/*
 * DELETE request for an education history item. Endpoint fills {ItemTypeId} from ItemTypeId, not
 * from Id, so ItemTypeId 3 gives api/profile/educationhistoryitem/3, while Id travels only in the
 * serialized body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    public class RemoveEducationHistoryParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/educationhistoryitem/{ItemTypeId}";
        const HttpMethod Method = HttpMethod.Delete;

        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{ItemTypeId}", ItemTypeId.ToString());
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Delete;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Id is not JsonIgnore, so it is serialized.
        /// </summary>
        public int Id { get; set; }
        public int ItemTypeId { get; set; }
    }
}
