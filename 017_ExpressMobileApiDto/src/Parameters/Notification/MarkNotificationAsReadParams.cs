/*
 * Describes a POST to api/notifications/{Id} with Id substituted, so 9 gives api/notifications/9.
 * The path uses the plural notifications, unlike the delete and single-notification addresses.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Notification
{
    public class MarkNotificationAsReadParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/notifications/{Id}";

        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// Id is substituted into the path and is also serialized.
        /// </summary>
        public int Id { get; set; }
    }
}
