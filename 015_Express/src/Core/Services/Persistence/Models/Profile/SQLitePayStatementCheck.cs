/*
 * Stores a pay statement check for one year, with its pay lines in a one-to-many relation to
 * SQLitePay. PayTotals exposes those lines as IPay, while SQLitePayTotals is the list that
 * SQLiteNetExtensions reads and writes. Cascade All inserts, reads and deletes the lines together
 * with the check.
 */
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Profile
{
    public class SQLitePayStatementCheck : ICheck
    {
        public SQLitePayStatementCheck()
        {
        }

        /// <summary>
        /// Year is taken from the argument, not from check. A null check.PayTotals makes the loop
        /// throw.
        /// </summary>
        public SQLitePayStatementCheck(ICheck check, int year)
        {
            Id = check.Id;
            Year = year;
            CheckCntlNo = check.CheckCntlNo;
            CheckDate = check.CheckDate;
            CheckNo = check.CheckNo;
            Name = check.Name;
            Total = check.Total;

            SQLitePayTotals = new List<SQLitePay>();
            foreach (var pay in check.PayTotals)
            {
                SQLitePayTotals.Add(new SQLitePay(pay));
            }
        }
        
        /// <summary>
        /// The key is CheckCntlNo, not Id, so each check control number maps to one row.
        /// </summary>
        [PrimaryKey ]
        public int CheckCntlNo { get; set; }
        public string Id { get; set; }
        
        public int Year { get; set; }
        public string CheckDate { get; set; }
        public string CheckNo { get; set; }
        public string Name { get; set; }
        public decimal Total { get;set; }

        [Ignore]
        public IEnumerable<IPay> PayTotals
        {
            get
            {
                // A new list is built on each read, so adding to the returned list does not change
                // SQLitePayTotals.
                return SQLitePayTotals.Cast<IPay>().ToList();
            }
            set
            {
                SQLitePayTotals = value.Select(p => new SQLitePay(p)).ToList();
            }
        }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLitePay> SQLitePayTotals { get; set; }

    }
}
