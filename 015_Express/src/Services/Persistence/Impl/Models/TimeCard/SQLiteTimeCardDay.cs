/*
 * Stores one day of a time card as a SQLite row linked to its SQLiteTimeCard. The row holds shift
 * times, worked hours and minutes, and owns its events as child rows.
 */
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Express.Services.Persistence.Impl.Models.TimeCard
{
    public class SQLiteTimeCardDay : ITimeCardDay
    {
        public SQLiteTimeCardDay()
        {
        }

        /// <summary>
        /// Events are converted to new SQLiteTimeCardEvent objects. Id and TimeCardId stay 0 here;
        /// TimeCardId is left for the extension methods to fill when the day is saved with its
        /// card.
        /// </summary>
        public SQLiteTimeCardDay(ITimeCardDay timeCardDay)
        {
            Status = timeCardDay.Status;
            ShiftStart = timeCardDay.ShiftStart;
            ShiftEnd = timeCardDay.ShiftEnd;
            SubmitDate = timeCardDay.SubmitDate;
            Hours = timeCardDay.Hours;
            Minutes = timeCardDay.Minutes;
            Events = timeCardDay.Events;
            NextWeekCarryOverHours = timeCardDay.NextWeekCarryOverHours;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Holds the Id of the owning SQLiteTimeCard; the card's OneToMany relation finds its days
        /// through this column.
        /// </summary>
        [ForeignKey(typeof(SQLiteTimeCard))]
        public int TimeCardId { get; set; }

        public TimeCardDayStatus Status { get; set; }
        public DateTime? ShiftStart { get; set; }
        public DateTime? ShiftEnd { get; set; }
        public DateTime? SubmitDate { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteTimeCardEvent> SQLiteEvents { get; set; }

        [Ignore]
        public IList<ITimeCardEvent> Events
        {
            // Returns a fresh list on each read, so changes to it do not reach SQLiteEvents.
            // Reading while SQLiteEvents is null throws.
            get => SQLiteEvents.Cast<ITimeCardEvent>().ToList();
            set => SQLiteEvents = value.Select(e => new SQLiteTimeCardEvent(e)).ToList();
        }

        public decimal NextWeekCarryOverHours { get; set; }
    }
}
