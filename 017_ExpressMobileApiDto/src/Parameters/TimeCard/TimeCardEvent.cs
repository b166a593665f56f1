/*
 * One captured event on a time card day, identified by TimeCaptureId, with its type. StartTime
 * must hold a value but EndTime may be null. Coordinates is read through a converter whose type
 * arguments name the concrete Coordinates class.
 */
using Express.MobileApi.Dto.Converters;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Newtonsoft.Json;
using System;

namespace Express.MobileApi.Dto.Parameters.TimeCard
{
    public class TimeCardEvent : ITimeCardEvent
    {
        public int TimeCaptureId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        public TimeCardEventType EventType { get; set; }

        [JsonConverter(typeof(EntityConverter<Coordinates, ICoordinates>))]
        public ICoordinates Coordinates { get; set; }

    }
}
