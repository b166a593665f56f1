/*
 * Translates the app's own HttpMethod enum into System.Net.Http.HttpMethod.
 */
using System;
using Express.MobileApi.Dto.Parameters;

namespace Express.Extensions
{
    internal static class HttpMethodExtensions
    {
        /// <summary>
        /// Patch is built from its method name rather than taken from a static property. Any value
        /// outside the five handled members throws ArgumentOutOfRangeException, with HttpMethod
        /// given as the parameter name.
        /// </summary>
        public static System.Net.Http.HttpMethod ConvertToHttp(this HttpMethod method)
        {
            switch (method)
            {
                case HttpMethod.Delete:
                    return System.Net.Http.HttpMethod.Delete;
                case HttpMethod.Post:
                    return System.Net.Http.HttpMethod.Post;
                case HttpMethod.Put:
                    return System.Net.Http.HttpMethod.Put;
                case HttpMethod.Get:
                    return System.Net.Http.HttpMethod.Get;
                case HttpMethod.Patch:
                    return new System.Net.Http.HttpMethod("PATCH");
                default:
                    throw new ArgumentOutOfRangeException(nameof(HttpMethod));
            }
        }
    }
}
