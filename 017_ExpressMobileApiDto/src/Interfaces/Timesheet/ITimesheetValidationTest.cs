/*
 * One validation test outcome: test name, message, a TestResult and a Sequence number.
 */
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface ITimesheetValidationTest
    {
        string Key { get; set; }
        string Message { get; set; }
        TestResult Result { get; set; }
        int Sequence { get; set; }
        string TestName { get; set; }
    }
}
