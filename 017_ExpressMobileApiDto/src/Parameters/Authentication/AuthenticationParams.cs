/*
 * Request definitions for signing in with a user name and password, signing in through a third
 * party, refreshing a token and logging out, each sent as a POST. Every class exposes JsonIgnore'd
 * routing members alongside a serialized Force flag. Properties that carry credentials are named
 * in a LoggerProtectedValues attribute on their class, and Password is also marked JsonSecured.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Attributes;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Authentication
{
    /// <summary>
    /// The body carries UserName, Password and Force. Password is flagged twice: by name in this
    /// class attribute and by JsonSecured on the property.
    /// </summary>
    [LoggerProtectedValues("Password")]
    public class AuthenticateExpressParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/authentication/authenticateexpress";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public string UserName { get; set; }
        [JsonSecured] public string Password { get; set; }
    }


    /// <summary>
    /// Declares no credential fields; Headers and Force are its only settable members.
    /// </summary>
    public class AuthenticateThirdPartyParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/authentication/authenticatethirdparty";
        private const HttpMethod Method = HttpMethod.Post;
        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// Same shape as the third-party request: only Force serializes.
    /// </summary>
    public class LogoutParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/authentication/logout";
        private const HttpMethod Method = HttpMethod.Post;
        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// RefreshToken is named in this attribute and, having no JsonIgnore, is sent in the POST body
    /// together with Force.
    /// </summary>
    [LoggerProtectedValues("RefreshToken")]
    public class RefreshExpressTokenParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/authentication/refreshexpresstoken";
        private const HttpMethod Method = HttpMethod.Post;

        public string RefreshToken { get; set; }
        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }
}
