/*
 * Holds one pay line of a pay statement check as a SQLite row, linked to its parent
 * SQLitePayStatementCheck through CheckId.
 */
using Express.MobileApi.Dto.Interfaces.PayStatements;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Profile
{
    public class SQLitePay : IPay
    {
        public SQLitePay()
        {
        }

        /// <summary>
        /// Copies the pay values only. Id comes from AutoIncrement on insert, and CheckId stays 0
        /// until the caller sets it or it is saved through the parent's OneToMany relation.
        /// </summary>
        public SQLitePay(IPay pay)
        {
            Amt = pay.Amt;
            Date = pay.Date;
            Desc = pay.Desc;
            Hours = pay.Hours;
            HoursWork = pay.HoursWork;
            Rate = pay.Rate;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(SQLitePayStatementCheck))]
        public int CheckId { get; set; }

        public decimal Amt { get; set; }
        public string Date { get; set; }
        public string Desc { get; set; }
        public decimal Hours { get; set; }
        public decimal HoursWork { get; set; }
        public decimal Rate { get; set; }
    }
}
