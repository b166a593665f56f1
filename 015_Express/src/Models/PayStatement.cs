/*
 * Pay statement built from an ICheck, keeping the check's control number, check number, total and
 * date.
 */
using System;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.Helpers;

namespace Express.Models
{
    public class PayStatement
    {
        /// <summary>
        /// CheckDate keeps the text as received, and Timestamp is the same text converted by the
        /// USCultureDate helper. A null check throws on its first access.
        /// </summary>
        public PayStatement(ICheck check)
        {
            CheckCntlNo = check.CheckCntlNo;
            CheckNumber = check.CheckNo;
            Total = check.Total;
            CheckDate = check.CheckDate;
            Timestamp = check.CheckDate.USCultureDate();
        }

        public PayStatement()
        {
            
        }
        
        public int CheckCntlNo { get; set; }
        public string CheckDate { get; set; }
        public DateTime Timestamp { get; set; }
        public string CheckNumber { get; set; }
        public decimal Total { get; set; }
    }
}
