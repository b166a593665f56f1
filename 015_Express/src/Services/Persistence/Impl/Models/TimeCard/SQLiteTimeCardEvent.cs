/*
 * Stores one time-capture event of a time card day as a SQLite row. Start, optional end, type and
 * capture id are columns, and the coordinates are serialized to text.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Express.Services.Persistence.Impl.Models.TimeCard
{
    public class SQLiteTimeCardEvent : ITimeCardEvent
    {
        public SQLiteTimeCardEvent()
        {
        }

        public SQLiteTimeCardEvent(ITimeCardEvent timeCardEvent)
        {
            StartTime = timeCardEvent.StartTime;
            EndTime = timeCardEvent.EndTime;
            EventType = timeCardEvent.EventType;
            TimeCaptureId = timeCardEvent.TimeCaptureId;
            // Unlike the office response, which copies latitude and longitude, this keeps
            // coordinates only when they are a Coordinates instance. Any other ICoordinates
            // becomes null.
            CoordinatesValue = timeCardEvent.Coordinates as Coordinates;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Holds the Id of the owning SQLiteTimeCardDay, through which that day loads its events.
        /// </summary>
        [ForeignKey(typeof(SQLiteTimeCardDay))]
        public int TimeCardDayId { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public TimeCardEventType EventType { get; set; }

        [TextBlob(nameof(CoordinatesBlobbed))]
        public Coordinates CoordinatesValue { get; set; }

        public string CoordinatesBlobbed { get; set; }

        [Ignore]
        public ICoordinates Coordinates
        {
            get { return CoordinatesValue; }
            set { CoordinatesValue = value as Coordinates; }
        }

        public int TimeCaptureId { get; set; }
    }
}
