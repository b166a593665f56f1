/*
 * Declares validation for edited time card shifts: clock-in, clock-out and break items are checked
 * against the time card, job details or item list, and each check may yield several
 * ValidationResult values.
 */
using System.Collections.Generic;

using Express.Models;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.ViewModels;
using Express.ViewModels.MyJobs;

namespace Express.Interfaces
{
    public interface IEditHoursItemValidationService
    {
        /// <summary>
        /// Unlike ValidateClockOut, also receives the paired clock-out item; both clock checks take
        /// currentPageIndex.
        /// </summary>
        IEnumerable<ValidationResult> ValidateClockIn(
            EditShiftClockInOutViewModel clockInItem,
            EditShiftClockInOutViewModel clockOutItem,
            ITimeCard timecard,
            IAssignedDetailedJob jobDetails,
            int currentPageIndex);

        IEnumerable<ValidationResult> ValidateClockOut(
            EditShiftClockInOutViewModel clockOutItem,
            ITimeCard timecard,
            IAssignedDetailedJob jobDetails,
            int currentPageIndex);

        /// <summary>
        /// Break validation takes no time card or job details, only the surrounding list items and
        /// the break itself.
        /// </summary>
        IEnumerable<ValidationResult> ValidateBreak(
            ICollection<ListItemViewModel> items,
            EditShiftBreakViewModel breakItem);

        ICollection<ListItemViewModel> GetItemsWithAdjustedReferenceDateTime(
            ICollection<ListItemViewModel> items);
    }
}
