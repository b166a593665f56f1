/*
 * SQLite row model for a week summary. Its days are stored as child rows through a cascading
 * one-to-many relation.
 */
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Timesheet
{
    public class SQLiteWeekSummary : IWeekSummary
    {
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// With cascade All, the extension's WithChildren operations also save, load and delete the
        /// day rows.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteDayInWeekSummary> SQLiteDays {
            get;
            set;
        }

        /// <summary>
        /// Returns a new list on each read, so adding to Days does not change SQLiteDays. It throws
        /// if SQLiteDays was not loaded.
        /// </summary>
        public IList<IDayInWeekSummary> Days => SQLiteDays.Cast<IDayInWeekSummary>().ToList();

        public int AttestationId { get; set; }

        public string Message { get; set; }
    }
}
