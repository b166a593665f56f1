/*
 * Year limits, both five, for paid statements and W2 statements.
 */
namespace Express.Configuration
{
    public static class PayStatementsConfiguration
    {
        public const int YearsPaidLimit = 5;
        
        public const int W2YearsPaidLimit = 5;
    }
}
