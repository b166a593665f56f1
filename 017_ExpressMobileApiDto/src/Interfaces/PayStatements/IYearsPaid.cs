/*
 * Lists the years paid together with the highest W2 year.
 */
namespace Express.MobileApi.Dto.Interfaces.PayStatements
{
    using System.Collections.Generic;

    public interface IYearsPaid
    {
        int MaxW2Year { get; set; }

        IEnumerable<int> Years { get; set; }
    }
}
