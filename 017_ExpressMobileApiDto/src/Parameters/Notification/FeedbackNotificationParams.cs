/*
 * Describes a POST to the fixed address api/notification/feedback. Id travels in the body rather
 * than the path, alongside the feedback text, the like flag and the rating.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Notification
{
    public class FeedbackNotificationParams : IEndpointDefinition
    {
        public const string EndpointAdress = "api/notification/feedback";

        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAdress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public int Id { get; set; }

        public string FeedbackMessage { get; set; }

        /// <summary>
        /// Liked and Rating are nullable, so an absent answer can be told apart from false or zero.
        /// </summary>
        public bool? Liked { get; set; }

        public int? Rating { get; set; }
    }
}
