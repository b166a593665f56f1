/*
 * Groups four GET requests for statements, each building its address from a constant followed by
 * the QueryString extension's output. PdfParams targets api/statements/pdf and adds Year and
 * CtlNum. W2Params targets api/w2/pdf, outside the statements prefix, and adds Year.
 * YearChecksParams targets api/statements/yearChecks and adds Year, and YearsParams targets
 * api/statements/years with no extra field. In every class the address, verb and headers are
 * JsonIgnore'd.
 */
using Express.MobileApi.Dto.Attributes;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Statements
{
    public class PdfParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/statements/pdf";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// Year and CtlNum default to 0 when not set, and nothing here validates them.
        /// </summary>
        public int Year { get; set; }

        public int CtlNum { get; set; }
    }

    public class W2Params : IEndpointDefinition
    {
        public const string EndpointAddress = "api/w2/pdf";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// Same Year field as PdfParams, but without CtlNum.
        /// </summary>
        public int Year { get; set; }
    }

    public class YearChecksParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/statements/yearChecks";

        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore]
        public string Endpoint => EndpointAddress + this.QueryString();

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Get;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        public int Year { get; set; }
    }

    /// <summary>
    /// Force is the only property not marked JsonIgnore, so nothing beyond it is available to
    /// describe a year range.
    /// </summary>
    public class YearsParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/statements/years";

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
