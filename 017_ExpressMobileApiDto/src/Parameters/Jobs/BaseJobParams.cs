/*
 * Defines the search fields shared by two POST requests: GetJobParams, sent to api/jobs, and
 * JobsSearchParams, sent to api/jobs/search. Both inherit coordinates, distance, address, filter,
 * ordering and keywords from the abstract base. Both add Force, and the single-job request also
 * adds an Id. The JsonIgnore'd address, verb and headers stay out of the serialized body.
 */
using Express.MobileApi.Dto.Attributes;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Jobs.Params;
using Express.MobileApi.Dto.Parameters.Shared;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Jobs
{
    public abstract class BaseJobParams
    {
        /// <summary>
        /// Coordinates and Address carry the RequiredParameter attribute, and the other base fields
        /// do not.
        /// </summary>
        [RequiredParameter]
        public Coordinates Coordinates { get; set; }

        public Distance Distance { get; set; }

        [RequiredParameter]
        public string Address { get; set; }

        public string Filter { get; set; }

        public Ordering Order { get; set; }

        /// <summary>
        /// Starts as an empty List&lt;Keyword&gt;, so readers see an empty sequence rather than
        /// null unless a caller assigns null.
        /// </summary>
        public IEnumerable<IKeyword> Keywords { get; set; } = new List<Keyword>();
    }

    public class GetJobParams : BaseJobParams, IEndpointDefinition
    {
        public const string EndpointAddress = "api/jobs";

        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }

        /// <summary>
        /// Id is sent in the body, and the address stays api/jobs whatever its value.
        /// </summary>
        public int  Id { get; set; }
    }

    public class JobsSearchParams : BaseJobParams, IEndpointDefinition
    {
        public const string EndpointAddress = "api/jobs/search";

        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;

        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Post;

        [JsonIgnore]
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
