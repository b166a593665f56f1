/*
 * One day of a time card: its status, optional shift start and end, submit date, worked time split
 * into Hours and Minutes, its events, and the hours carried into the next week. Events carries a
 * converter whose type arguments name the concrete TimeCardEvent class.
 */
using Express.MobileApi.Dto.Converters;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TimeCard
{
    public class TimeCardDay : ITimeCardDay
    {
        public TimeCardDayStatus Status { get; set; }

        public DateTime? ShiftStart { get; set; }

        public DateTime? ShiftEnd { get; set; }

        public DateTime? SubmitDate { get; set; }

        public int Hours { get; set; }

        public int Minutes { get; set; }

        [JsonConverter(typeof(CollectionEntityConverter<TimeCardEvent, ITimeCardEvent>))]
        public IList<ITimeCardEvent> Events { get; set; }

        public decimal NextWeekCarryOverHours { get; set; }
    }
}
