/*
 * Persists the list of paid years and MaxW2Year as one SQLite row. TextBlob serializes Years into
 * the SQLiteYearsBloobed text column, because sqlite-net cannot store an IEnumerable<int>
 * directly.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Profile
{
    public class SQLiteYearsPaid : IYearsPaid
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public SQLiteYearsPaid()
        {

        }

        public SQLiteYearsPaid(IYearsPaid yearsPaid)
        {
            Years = yearsPaid.Years;
            MaxW2Year = yearsPaid.MaxW2Year;
        }

        public int MaxW2Year { get; set; }

        [TextBlob("SQLiteYearsBloobed")]
        public IEnumerable<int> Years { get; set; }

        public string SQLiteYearsBloobed { get; set; }
    }
}
