/*
 * Week summary made of per-day rows, an attestation id and a message.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Core.Models.Timesheet
{
    public class WeekSummary : IWeekSummary
    {
        /// <summary>
        /// Each JSON element of Days is read as a concrete DayInWeekSummary.
        /// </summary>
        [JsonConverter(typeof(InterfaceListTypeConverter<IDayInWeekSummary, DayInWeekSummary>))]
        public IList<IDayInWeekSummary> Days { get; set; }

        public int AttestationId { get; set; }

        public string Message { get; set; }
    }
}
