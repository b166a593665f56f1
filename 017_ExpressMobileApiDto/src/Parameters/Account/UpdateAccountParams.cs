/*
 * Request bodies for updating an account, in two classes that differ only in endpoint address.
 * Both POST the current and new password together with Force. The endpoint, method and headers are
 * JsonIgnore, so they stay out of the body. LoggerProtectedValues lists both password properties
 * by nameof, and each of those properties also carries JsonSecured.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Express.MobileApi.Dto.Attributes;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Account
{
    [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Needed for Code Contract compatibility.")]
    [LoggerProtectedValues(nameof(NewPassword), nameof(Password))]
    public class UpdateAccountParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/account/update";
        const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        /// <summary>
        /// Force is serialized with the body, like the other fields that are not ignored.
        /// </summary>
        public bool Force { get; set; }

        [JsonSecured]
        public string Password { get; set; }

        /// <summary>
        /// Listed in LoggerProtectedValues through nameof, so a rename updates the attribute too.
        /// </summary>
        [JsonSecured]
        public string NewPassword { get; set; }
    }

    /// <summary>
    /// Timesheets
    /// 1252 branch and Express 2017
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Needed for Code Contract compatibility.")]
    [LoggerProtectedValues(nameof(NewPassword), nameof(Password))]
    public class UpdateAccountParams2 : IEndpointDefinition
    {
        /// <summary>
        /// Only this address differs from UpdateAccountParams.
        /// </summary>
        public const string EndpointAddress = "api/account/update2";
        const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }

        [JsonSecured]
        public string Password { get; set; }

        [JsonSecured]
        public string NewPassword { get; set; }
    }
}
