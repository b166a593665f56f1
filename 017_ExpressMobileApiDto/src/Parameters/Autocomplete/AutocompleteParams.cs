/*
 * Autocomplete requests for keywords and for skills share a query text and a result limit from an
 * abstract base. Each concrete class adds its own GET address and appends the instance's
 * QueryString() result to it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Autocomplete
{
    public abstract class AutocompleteParamsBase
    {
        public string Query { get; set; }
        /// <summary>
        /// The DefaultValue attribute only records metadata; the initializer is what actually makes
        /// Limit 10, so change the two together.
        /// </summary>
        [DefaultValue(10)] public int Limit { get; set; } = 10;
    }

    public class AutocompleteKeywordsParams : AutocompleteParamsBase, IEndpointDefinition
    {

        public const string EndpointAddress = "api/autocomplete/keywords";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }

    }

    public class AutocompleteSkillsParams : AutocompleteParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/autocomplete/skills";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }

    }
}
