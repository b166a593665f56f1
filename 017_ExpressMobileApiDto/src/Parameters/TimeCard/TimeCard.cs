/*
 * Time card data that also describes its own request: a GET to the fixed timecard address.
 * Endpoint appends no query string, so none of these values go into the URL. The interface-typed
 * Days and TimesheetDocument carry converters whose type arguments name the concrete TimeCardDay
 * and TimesheetDocument classes.
 */
using Express.MobileApi.Dto.Converters;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TimeCard
{
    public class TimeCard : ITimeCard, IEndpointDefinition
    {
        public const string EndpointAddress = "api/timecard";
        private const HttpMethod Method = HttpMethod.Get;

        public string Key { get; set; }

        public decimal CarryOverHours { get; set; }

        public DateTime? EarliestPossible { get; set; }

        public DateTime? LastPossible { get; set; }

        /// <summary>
        /// The converter pairs the concrete TimeCardDay with ITimeCardDay. Changing the element
        /// type means changing both type arguments.
        /// </summary>
        [JsonConverter(typeof(CollectionEntityConverter<TimeCardDay, ITimeCardDay>))]
        public IList<ITimeCardDay> Days { get; set; }

        [JsonConverter(typeof(EntityConverter<TimesheetDocument, ITimesheet>))]
        public ITimesheet TimesheetDocument { get; set; }

        [JsonIgnore]
        public string Endpoint
        {
            get
            {
                return EndpointAddress;
            }
        }

        [JsonIgnore]
        public HttpMethod HttpMethod
        {
            get
            {
                return HttpMethod.Get;
            }
        }

        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }

        public bool Force { get; set; }
    }
}
