/*
 * Parameters for a GET to the suggestions address. Endpoint appends Force, Text and Filters as a
 * query string, while Endpoint, HttpMethod and Headers stay out of it.
 */
using Express.MobileApi.Dto.Parameters.Suggestions.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Suggestions
{
    public class SuggestionsParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/suggestions";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Sent only when true, since false is the default the query builder skips.
        /// </summary>
        public bool Force { get; set; }

        public string Text { get; set; }

        public IEnumerable<SuggestionFilter> Filters { get; set; }

    }
}
