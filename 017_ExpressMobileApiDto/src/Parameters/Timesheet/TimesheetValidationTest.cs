/*
 * Result of one validation check: test name, message, outcome and Sequence. TimesheetDocument
 * collects these in ValidationResults.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class TimesheetValidationTest : ITimesheetValidationTest
    {
        public string Key { get; set; }

        public string Message { get; set; }

        public TestResult Result { get; set; }

        public int Sequence { get; set; }

        public string TestName { get; set; }

    }
}
