/*
 * Describes a POST to api/notifications/register whose serialized body holds Force, Token and the
 * NotificationsAreAllowed flag. The address, verb and headers are JsonIgnore'd.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Notification
{
    public class RegisterParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/notifications/register";

        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// There is no initializer, so Token is null unless set.
        /// </summary>
        public string Token { get; set; }

        public bool NotificationsAreAllowed { get; set; }
    }
}
