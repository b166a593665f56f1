/*
 * SQLite row model for a job search keyword, linked by a foreign key to a saved search criteria
 * row. The keyword source enum is stored as an int column. Copying from an IKeyword stamps the
 * current UTC time. Equality compares only the keyword text and its source.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Jobs.Params;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Jobs.Params
{
    public class SQLiteKeyword : IKeyword
    {
        public SQLiteKeyword() { }

        /// <summary>
        /// Timestamp is set to DateTime.UtcNow here, not copied, so two copies of the same keyword
        /// get different timestamps.
        /// </summary>
        public SQLiteKeyword(IKeyword keyword)
        {
            Value = keyword.Value;
            Source = keyword.Source;
            Timestamp = DateTime.UtcNow;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [NotNull]
        public string Value {
            get;
            set;
        }

        /// <summary>
        /// SQLiteNetExtensions uses this column to attach keywords to their SQLiteJobSearchCriteria
        /// parent row.
        /// </summary>
        [ForeignKey(typeof(SQLiteJobSearchCriteria))]
        public int JobSearchCriteriaId { get; set; }

        /// <summary>
        /// Backing column for Source. The enum is stored as its integer value.
        /// </summary>
        public int SourceValue {
            get;
            set;
        }

        /// <summary>
        /// Ignore keeps the enum property out of the table, so Source and SourceValue always map to
        /// one column.
        /// </summary>
        [Ignore]
        public KeywordSource Source {
            get => (KeywordSource)SourceValue;
            set => SourceValue = (int)value;
        }

        [NotNull]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Ignores Id, Timestamp and JobSearchCriteriaId. For example, a saved keyword with Value
        /// "nurse" and SourceValue 1 equals a new one with the same two values. Value.Equals throws
        /// NullReferenceException if this instance's Value is null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SQLiteKeyword)
            {
                var other = (SQLiteKeyword)obj;
                var areValuesEqual = Value.Equals(other.Value);
                var areSourcesEqual = SourceValue == other.SourceValue;
                return areValuesEqual && areSourcesEqual;

            }
            return false;
        }
    }
}
