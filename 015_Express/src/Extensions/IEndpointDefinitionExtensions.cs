/*
 * Renders request definitions as log text: the HTTP method, the full address, the headers and the
 * serialized output of MaskObject applied to the definition. The Authorization header value,
 * matched case-insensitively, is always written as "***".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Parameters;
using Express.Services.Support;
using Express.Services.Support.Impl;

namespace Express.Extensions
{
    public static class IEndpointDefinitionExtensions
    {
        /// <summary>
        /// The extra parameters make this a separate overload from object.ToString, so it takes
        /// effect only when called with a base URL and a serializer.
        /// </summary>
        public static string ToString(this IEndpointDefinition endpoint, string baseUrl, ISerializer serializer)
        {
            var content = serializer.Serialize(MaskObject.MaskObjectProperties(endpoint));

            return GetString(endpoint, baseUrl, content, endpoint.Endpoint);
        }

        public static string GetMaskedRequestContent(this IEndpointDefinition endpoint, ISerializer serializer)
        {
            return serializer.Serialize(MaskObject.MaskObjectProperties(endpoint));
        }

        /// <summary>
        /// Headers must not be null. Each entry becomes "[key] = [value]", and the entries are
        /// joined by a semicolon and a line break.
        /// </summary>
        private static string HeadersLog(IDictionary<string, string> headers)
        {
            return string.Join(";\n", headers.Select(x => $@"[{x.Key}] = [{(string.Equals(x.Key, "Authorization", StringComparison.OrdinalIgnoreCase) ? "***" : x.Value)}]"));
        }

        private static string GetString(IEndpointDefinition endpoint,string baseUrl, string content, string relativeUrl)
        {
            var headersInfo = HeadersLog(endpoint.Headers);
            return $"{endpoint.HttpMethod} request to address: {baseUrl}/{relativeUrl}\n" +
                   $"Headers:\n{headersInfo}\nContent: \n{content}";
        }
    }
}
