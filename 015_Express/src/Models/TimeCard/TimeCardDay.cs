/*
 * One day of a time card: its status, optional shift start, end and submit times, a time split
 * into Hours and Minutes, its events, and the hours carried over into next week.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.TimeCard
{
    public class TimeCardDay : ITimeCardDay
    {
        public TimeCardDayStatus Status { get; set; }
        public DateTime? ShiftStart { get; set; }
        public DateTime? ShiftEnd { get; set; }
        public DateTime? SubmitDate { get; set; }
        /// <summary>
        /// Time is kept as two integers, so 7 hours 30 minutes is Hours 7 and Minutes 30, while the
        /// carry-over amount is a decimal count of hours.
        /// </summary>
        public int Hours { get; set; }
        public int Minutes { get; set; }

        [JsonConverter(typeof(InterfaceListTypeConverter<ITimeCardEvent, TimeCardEvent>))]
        public IList<ITimeCardEvent> Events { get; set; }
        public decimal NextWeekCarryOverHours { get; set; }
    }
}
