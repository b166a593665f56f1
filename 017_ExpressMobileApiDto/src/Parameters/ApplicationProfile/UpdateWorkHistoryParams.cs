/*
 * Work history update request built in two layers. WorkHistoryParamsBase implements IWorkHistory
 * with a setter on every member, and UpdateWorkHistoryParams adds PUT routing whose Endpoint fills
 * {Id} from Id. Country and state are kept both as obsolete interface-typed objects and, for
 * state, as CompanyStateText. The entity converters let Json.NET build the interface-typed members
 * as concrete Country and State objects when reading JSON.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Converters;
using Newtonsoft.Json;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    public abstract class WorkHistoryParamsBase : IWorkHistory
    {
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string CompanyCity { get; set; }

        /// <summary>
        /// Without this converter, Json.NET could not instantiate ICountry when deserializing.
        /// </summary>
        [JsonConverter(typeof(EntityConverter<Country, ICountry>))]
        [Obsolete]
        public ICountry CompanyCountry { get; set; }

        [JsonConverter(typeof(EntityConverter<State, IState>))]
        [Obsolete]
        public IState CompanyState { get; set; }

        /// <summary>
        /// Plain-text state kept alongside the obsolete CompanyState object.
        /// </summary>
        public string CompanyStateText { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyProductsServices { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string StartingJobTitle { get; set; }
        public string EndingJobTitle { get; set; }
        public string StartingJobPay { get; set; }
        public string EndingJobPay { get; set; }
        public string TimeInLastPosition { get; set; }
        public string Duties { get; set; }
        public string ReasonForLeaving { get; set; }
        public string SupervisorName { get; set; }
        public string SupervisorTitle { get; set; }
        public bool ContactAllowance { get; set; }
    }

    public class UpdateWorkHistoryParams : WorkHistoryParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/workhistory/{Id}";
        const HttpMethod Method = HttpMethod.Put;

        /// <summary>
        /// Id 12 gives api/profile/workhistory/12; Id also stays in the body.
        /// </summary>
        [JsonIgnore]
        public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }
}
