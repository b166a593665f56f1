/*
 * Describes a paged GET to api/notifications. It inherits PageSize and PageNumber from Paging, so
 * a new instance starts at page 0 with a page size of 15. The QueryString extension's output is
 * appended to the address.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Notification
{
    public class MobileNotificationsParams : Paging, IEndpointDefinition
    {
        public const string EndpointAddress = "api/notifications";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
