/*
 * Describes a POST to api/versioning/update whose body carries CurrentVersion, MinimalVersion,
 * DownloadLink, SecretKey and Force. No version string is parsed or compared here.
 */
using Express.MobileApi.Dto.Attributes;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Settings
{
    public class UpdateVersionParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/versioning/update";

        private const HttpMethod Method = HttpMethod.Post;

        public string CurrentVersion { get; set; }

        public string MinimalVersion { get; set; }

        public string DownloadLink { get; set; }

        public string SecretKey { get; set; }

        /// <summary>
        /// This address differs from the one in AppVersionParams, which reads from api/appversion
        /// with GET.
        /// </summary>
        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
