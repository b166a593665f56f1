/*
 * One time card day: a TimeCardDayStatus, nullable shift and submit times, worked time split into
 * whole Hours and Minutes, its events, and hours carried into next week.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;

namespace Express.MobileApi.Dto.Interfaces.TimeCard
{
    public interface ITimeCardDay
    {
        TimeCardDayStatus Status { get; }
        DateTime? ShiftStart { get; }
        DateTime? ShiftEnd { get; }
        DateTime? SubmitDate { get; }
        int Hours { get; }
        int Minutes { get; }
        IList<ITimeCardEvent> Events { get; set; }
        decimal NextWeekCarryOverHours { get; set; }
    }
}
