/*
 * Records a timeline event's time and type as a SQLite row, with an auto-increment Id and a
 * NeedSync flag.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using Express.Services.Persistence.Impl.Models;
using SQLite;

namespace Express.Core.Services.Persistence.Models.Timesheet
{
    public class SQLiteTimelineEvent : ITimelineEvent, ISynchronized
    {
        public SQLiteTimelineEvent() { }

        /// <summary>
        /// NeedSync is not copied and starts false. Id is assigned on insert.
        /// </summary>
        public SQLiteTimelineEvent(ITimelineEvent timeline)
        {
            EventTime = timeline.EventTime;
            EventType = timeline.EventType;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime EventTime { get; set; }
        public TimelineEventType EventType { get; set; }
        public bool NeedSync { get; set; }
    }
}
