/*
 * Describes a DELETE to api/notification/{Id} with Id filled in, so 9 gives api/notification/9.
 * SingleNotificationParams uses the same address with GET, so only the verb separates the two
 * requests.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Notification
{
    public class DeleteNotificationParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/notification/{Id}";

        private const HttpMethod Method = HttpMethod.Delete;

        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Delete;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public int Id { get; set; }
    }
}
