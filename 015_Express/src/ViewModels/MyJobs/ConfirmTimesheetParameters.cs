/*
 * Holds the message for the timesheet confirmation screen and the code its result returns under.
 */
namespace Express.ViewModels.MyJobs
{
    public class ConfirmTimesheetParameters
    {
        /// <summary>
        /// Request code under which ConfirmTimesheetViewModel closes with the user's accept or
        /// decline result.
        /// </summary>
        public static readonly string ConfirmTimesheetRequestCode = "ConfirmTimesheetRequestCode";

        public string Message { get; set; }
    }
}
