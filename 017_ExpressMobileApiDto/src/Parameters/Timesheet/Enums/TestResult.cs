/*
 * Validation outcome, from Passed through Investigate to RequiresAttention.
 */
namespace Express.MobileApi.Dto.Parameters.Timesheet.Enums
{
    public enum TestResult
    {
        Passed = 1,
        Investigate = 2,
        RequiresAttention = 3
    }
}
