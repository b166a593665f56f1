/*
 * Result from editing hours: the edited day, if any, and whether a refresh is needed.
 */
using System;

namespace Express.ViewModels.MyJobs
{
    public class EditHoursResult
    {
        public EditHoursResult()
        {
        }

        public DateTime? EditedDay { get; set; }
        public bool RefreshRequired { get; set; }
    }
}
