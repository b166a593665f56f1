/*
 * Describes a GET to api/notification/{Id}, so Id 9 gives api/notification/9.
 * DeleteNotificationParams shares this address but uses the DELETE verb.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Notification
{
    public class SingleNotificationParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/notification/{Id}";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// When left unset, Id is 0 and the path ends in /0.
        /// </summary>
        public int Id { get; set; }
    }
}
