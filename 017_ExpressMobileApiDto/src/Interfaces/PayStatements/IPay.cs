/*
 * One pay statement line with amount, date, description, hours and rate; ICheck groups these in
 * PayTotals.
 */
namespace Express.MobileApi.Dto.Interfaces.PayStatements
{
    /// <summary>
    /// Pay Statement
    /// </summary>
    public interface IPay
    {
        decimal Amt { get; set; }

        /// <summary>
        /// Date is a string, not a DateTime.
        /// </summary>
        string Date { get; set; }

        string Desc { get; set; }

        decimal Hours { get; set; }

        decimal HoursWork { get; set; }

        decimal Rate { get; set; }

    }
}
