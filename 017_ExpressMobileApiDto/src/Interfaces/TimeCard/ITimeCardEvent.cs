/*
 * One paid or unpaid time span with a capture id and Coordinates; EndTime is nullable, unlike
 * StartTime.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;

namespace Express.MobileApi.Dto.Interfaces.TimeCard
{
    public interface ITimeCardEvent
    {
        int TimeCaptureId { get; set; }
        DateTime StartTime { get; set; }
        DateTime? EndTime { get; set; }
        TimeCardEventType EventType { get; set; }
        ICoordinates Coordinates { get; set; }
    }
}
