namespace Express.MobileApi.Dto.Interfaces.PayStatements
{
    using System.Collections.Generic;

    /// <summary>
    /// Pay Statement List Distinct Checks for an Employee
    /// </summary>
    public interface ICheck
    {
        /// <summary>
        /// CheckDate is a string, so its format is set by the server, not by this type.
        /// </summary>
        int CheckCntlNo { get; set; }

        string CheckDate { get; set; }

        string CheckNo { get; set; }

        string Id { get; set; }

        string Name { get; set; }

        /// <summary>
        /// Per line pay amounts that make up this check.
        /// </summary>
        IEnumerable<IPay> PayTotals { get; set; }

        decimal Total { get; set; }
    }
}
