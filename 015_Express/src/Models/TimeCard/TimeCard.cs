/*
 * A time card identified by Key, with carry-over hours, its days, an attached timesheet document
 * and an optional date range. Days and TimesheetDocument are interface-typed and use converters
 * given TimeCardDay and TimesheetDocument as concrete classes.
 */
using System;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.Services.Data;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Express.Models.TimeCard
{
    public class TimeCard : ITimeCard
    {
        public string Key { get; set; }
        public decimal CarryOverHours { get; set; }

        [JsonConverter(typeof(InterfaceListTypeConverter<ITimeCardDay, TimeCardDay>))]
        public IList<ITimeCardDay> Days { get; set; }

        [JsonConverter(typeof(InterfaceTypeConverter<TimesheetDocument>))]
        public ITimesheet TimesheetDocument { get; set; }

        /// <summary>
        /// Both bounds are nullable, so either one can be absent on its own.
        /// </summary>
        public DateTime? EarliestPossible { get; set; }
        public DateTime? LastPossible { get; set; }
    }
}
