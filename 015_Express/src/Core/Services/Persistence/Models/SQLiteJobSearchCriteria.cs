/*
 * Stores a job search as a SQLite row, with its Location in a one-to-one relation and its keywords
 * in a one-to-many relation. Both relations cascade all operations through SQLiteNetExtensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.Core.Services.Persistence.Models.Jobs.Params;
using Express.Models;
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Parameters.Jobs;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models
{
    public class SQLiteJobSearchCriteria : IJobSearchCriteria
    {
        public SQLiteJobSearchCriteria()
        {
            Keywords = new List<Keyword>();
        }

        /// <summary>
        /// Location is the same object as criteria.Location, not a copy. Resetting its Id to 0 and
        /// setting its timestamp therefore also changes the caller's object. A null Location or
        /// null Keywords throws here.
        /// </summary>
        public SQLiteJobSearchCriteria(IJobSearchCriteria criteria)
        {
            Keywords = criteria.Keywords;
            Location = criteria.Location;
            Location.Id = 0;
            Location.Timestamp = DateTime.UtcNow;
            Timestamp = DateTime.UtcNow;
            SearchMode = criteria.SearchMode;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [NotNull]
        public DateTime Timestamp { get; set; }
        public SearchMode SearchMode { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Location Location { get; set; }
        [ForeignKey(typeof(Location))]
        public int LocationId { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteKeyword> SQLiteKeywords { get; set; }

        [Ignore]
        public IEnumerable<IKeyword> Keywords
        {
            get
            {
                return SQLiteKeywords;
            }
            set
            {
                // Each assignment rebuilds SQLiteKeywords from the given keywords, wrapping each
                // one in a new SQLiteKeyword.
                SQLiteKeywords = value.Select(k => new SQLiteKeyword(k)).ToList();
            }
        }
    }
}
