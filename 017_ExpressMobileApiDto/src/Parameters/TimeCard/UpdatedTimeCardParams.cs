/*
 * Describes a POST to api/timecard, the same address that TimeCardParams reads with GET, carrying
 * a time card and Force in the body.
 */
using Express.MobileApi.Dto.Converters;
using Express.MobileApi.Dto.Data.TimeCard;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.TimeCard
{
    public class UpdatedTimeCardParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/timecard";

        private const HttpMethod Method = HttpMethod.Post;

        /// <summary>
        /// Json.NET cannot create an interface instance by itself, so this property names an
        /// EntityConverter typed with the concrete Parameters.TimeCard.TimeCard class and
        /// ITimeCard.
        /// </summary>
        [JsonConverter(typeof(EntityConverter<Parameters.TimeCard.TimeCard, ITimeCard>))]
        public Interfaces.TimeCard.ITimeCard TimeCard { get; set; }

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
