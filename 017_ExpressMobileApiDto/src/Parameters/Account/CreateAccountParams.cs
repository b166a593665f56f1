/*
 * Request bodies for creating an account, in two classes that differ only in endpoint address.
 * Each exposes its endpoint, a POST method and headers for the client, and marks them JsonIgnore
 * so they stay out of the JSON body. LoggerProtectedValues names Password through nameof, so
 * renaming the property keeps the attribute in step.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Attributes;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Account
{
    [LoggerProtectedValues(nameof(Password))]
    public class CreateAccountExplicitParams : IEndpointDefinition, IAccountModel
    {
        public const string EndpointAddress = "api/accountExplicit";
        const HttpMethod Method = HttpMethod.Post;

        /// <summary>
        /// JsonIgnore keeps the routing data (endpoint, method and headers) out of the serialized
        /// body.
        /// </summary>
        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// CountryCode is a non-nullable int, so an unset value serializes as 0.
        /// </summary>
        public int CountryCode { get; set; }

        [JsonSecured]
        public string Password { get; set; }
    }

    /// <summary>
    /// Timesheets
    /// 1252 branch and Express 2017
    /// </summary>
    [LoggerProtectedValues(nameof(Password))]
    public class CreateAccountExplicitParams2 : IEndpointDefinition, IAccountModel
    {
        /// <summary>
        /// Only this address differs from CreateAccountExplicitParams.
        /// </summary>
        public const string EndpointAddress = "api/accountExplicit2";
        const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Username { get; set; }
        public int CountryCode { get; set; }

        [JsonSecured]
        public string Password { get; set; }
    }
}
