/*
 * Stores a time card as a SQLite row. Its days become child SQLiteTimeCardDay rows, each owning
 * its own event rows, and its timesheet document is serialized into a text column.
 */
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Express.Services.Persistence.Impl.Models.TimeCard
{
    public class SQLiteTimeCard : ITimeCard, ISynchronized
    {
        public SQLiteTimeCard()
        {
        }

        /// <summary>
        /// Only a TimesheetDocument instance survives the as cast; any other ITimesheet
        /// implementation is stored as null. NeedSync is not copied and starts false.
        /// </summary>
        public SQLiteTimeCard(ITimeCard timeCard, string jobDetailsKey)
        {
            Key = timeCard.Key;
            Days = timeCard.Days;
            TimesheetDocumentValue = timeCard.TimesheetDocument as TimesheetDocument;
            EarliestPossible = timeCard.EarliestPossible;
            LastPossible = timeCard.LastPossible;
            CarryOverHours = timeCard.CarryOverHours;
            JobDetailsKey = jobDetailsKey;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Key { get; set; }
        public string JobDetailsKey { get; set; }
        public decimal CarryOverHours { get; set; }

        /// <summary>
        /// Cascade All lets the SQLiteNetExtensions WithChildren methods save, load and delete the
        /// days together with the card, matched through each day's TimeCardId.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteTimeCardDay> SQLiteDays { get; set; }

        [Ignore]
        public IList<ITimeCardDay> Days
        {
            // Builds a new list on every read, so adding to the returned list does not change
            // SQLiteDays. After the parameterless constructor, SQLiteDays is null until it is set
            // or loaded, and reading then throws.
            get => SQLiteDays.Cast<ITimeCardDay>().ToList();
            set => SQLiteDays = value.Select(d => new SQLiteTimeCardDay(d)).ToList();
        }

        [TextBlob(nameof(TimesheetDocumentBlobbed))]
        public TimesheetDocument TimesheetDocumentValue { get; set; }

        public string TimesheetDocumentBlobbed { get; set; }

        [Ignore]
        public ITimesheet TimesheetDocument
        {
            get { return TimesheetDocumentValue; }
            set { TimesheetDocumentValue = value as TimesheetDocument; }
        }

        public DateTime? EarliestPossible { get; set; }
        public DateTime? LastPossible { get; set; }
        public bool NeedSync { get; set; }
    }
}
