/*
 * Validates edited shift entries (clock-in, clock-out and breaks) and returns lists of
 * ValidationResult objects, each with a validity flag and a message localized through
 * GetTranslation. Clock-in and clock-out are checked against the neighbouring time-card days,
 * found by currentPageIndex minus or plus one, and against the job assignment window.
 * ValidateBreak measures a break against the first and last clock entries in items and against the
 * other complete breaks. GetItemsWithAdjustedReferenceDateTime changes the dates of the items in
 * place, moving any time at or before the clock-in time of day onto the following day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.Helpers;
using Express.Interfaces;
using Express.Models;
using Express.ViewModels;
using Express.ViewModels.MyJobs;

namespace Express.Core.Services
{
    public class EditHoursItemValidationService : IEditHoursItemValidationService
    {
        /// <summary>
        /// Reads the key from the General resources for the current resource culture;
        /// ResourceManager.GetString returns null for an unknown key.
        /// </summary>
        string GetTranslation(string key)
        {
            return Resources.General.ResourceManager.GetString(key, Resources.General.Culture);
        }

        public IEnumerable<ValidationResult> ValidateClockIn(EditShiftClockInOutViewModel clockInItem, EditShiftClockInOutViewModel clockOutItem, MobileApi.Dto.Interfaces.TimeCard.ITimeCard timecard, MobileApi.Dto.Interfaces.MyJobs.IAssignedDetailedJob jobDetails, int currentPageIndex)
        {
            var validationResults = new List<ValidationResult>();
            // A clock-out without a clock-in yields only the required-field error, and the other
            // checks are skipped; if both are empty, validation goes on with a null clock-in.
            if (!clockInItem.DateHasValue && clockOutItem.DateHasValue)
            {
                validationResults.Add(new ValidationResult { IsValid = false, Message = GetTranslation("ClockInTimeIsRequired") });
                return validationResults;
            }
            var clockIn = clockInItem.DateTimeItem;
            validationResults.Add(ValidateClockInAfterPreviousShiftEnded(timecard, currentPageIndex, clockIn));

            // A null clock-in passes; the upper bound is TimeHelpers.EndOfDay of AssignmentEnd
            // rather than AssignmentEnd itself, and a null AssignmentEnd leaves the range
            // open-ended.
            validationResults.Add(new ValidationResult
            {
                IsValid = clockIn == null || (clockIn >= jobDetails.AssignmentStart && (jobDetails.AssignmentEnd == null || (clockIn <= Express.Helpers.TimeHelpers.EndOfDay((DateTime)jobDetails.AssignmentEnd)))),
                Message = GetTranslation("WorkTimeMustBeWithinJobAssignmentDates")
            });
            return validationResults;
        }

        ValidationResult ValidateClockInAfterPreviousShiftEnded(MobileApi.Dto.Interfaces.TimeCard.ITimeCard timecard, int currentPageIndex, DateTime? clockIn)
        {
            // The lower bound starts at EarliestPossible and is raised to the end of the previous
            // day's first Paid event when that day exists; for page 3 Days[2] is read, and for
            // page 0 ElementAtOrDefault(-1) gives null, so only EarliestPossible applies.
            var previousShiftEndTime = timecard.EarliestPossible;
            var currentTimeCardDay = timecard.Days.ElementAtOrDefault(currentPageIndex-1);
            if (currentTimeCardDay != null)
                previousShiftEndTime = TimeHelpers.GetLatestDateTime(currentTimeCardDay.Events?.FirstOrDefault(i => i.EventType == MobileApi.Dto.Parameters.TimeCard.Enums.TimeCardEventType.Paid)?.EndTime, previousShiftEndTime);

            return new ValidationResult
            {
                IsValid = (clockIn != null && previousShiftEndTime != null) ? clockIn >= previousShiftEndTime : true,
                Message = GetTranslation("StartTimeCanNotOverlapTheEndTime")
            };
        }

        public IEnumerable<ValidationResult> ValidateClockOut(EditShiftClockInOutViewModel clockOutItem, MobileApi.Dto.Interfaces.TimeCard.ITimeCard timecard, MobileApi.Dto.Interfaces.MyJobs.IAssignedDetailedJob jobDetails, int currentPageIndex)
        {
            var validationResults = new List<ValidationResult>();
            // An empty clock-out gives a single valid result and skips the neighbour and range
            // checks.
            if (!clockOutItem.DateHasValue)
            {
                validationResults.Add(new ValidationResult { IsValid = true });
                return validationResults;
            }
            var clockOut = clockOutItem.DateTimeItem;
            validationResults.Add(ValidateClockOutBeforeNextShift(timecard, currentPageIndex, clockOut));

            // Unlike the clock-in check, a null DateTimeItem fails here.
            validationResults.Add(new ValidationResult { IsValid = clockOut != null && clockOut >= jobDetails.AssignmentStart && (jobDetails.AssignmentEnd == null || (clockOut <= Express.Helpers.TimeHelpers.EndOfDay((DateTime)jobDetails.AssignmentEnd))), Message = GetTranslation("WorkTimeMustBeWithinJobAssignmentDates") });
            return validationResults;
        }

        ValidationResult ValidateClockOutBeforeNextShift(MobileApi.Dto.Interfaces.TimeCard.ITimeCard timecard, int currentPageIndex, DateTime? clockOut)
        {
            // The mirror of the clock-in check: the next day (currentPageIndex + 1) can only lower
            // the LastPossible bound to its first Paid event's start time, and past the last day
            // ElementAtOrDefault returns null.
            var nextShiftStartTime = timecard.LastPossible;

            var currentTimeCardDay = timecard.Days.ElementAtOrDefault(currentPageIndex + 1);
            if (currentTimeCardDay != null)
                nextShiftStartTime = TimeHelpers.GetEarliestDateTime(currentTimeCardDay.Events?.FirstOrDefault(i => i.EventType == MobileApi.Dto.Parameters.TimeCard.Enums.TimeCardEventType.Paid)?.StartTime, nextShiftStartTime);

            return new ValidationResult
            {
                IsValid = nextShiftStartTime != null ? clockOut <= nextShiftStartTime : true,
                Message = GetTranslation("EndTimeCanNotOverlapTheStartTime")
            };
        }

        public IEnumerable<ValidationResult> ValidateBreak(ICollection<ListItemViewModel> items, EditShiftBreakViewModel breakItem)
        {
            var validationResults = new List<ValidationResult>();
            // An empty break produces no results at all, so it never blocks saving.
            if (breakItem.IsEmpty)
                return validationResults;

            // The first and last EditShiftClockInOutViewModel serve as clock-in and clock-out;
            // First throws if items holds none.
            var clockIn = items.OfType<EditShiftClockInOutViewModel>().First().DateTimeItem;
            var clockOut = items.OfType<EditShiftClockInOutViewModel>().Last().DateTimeItem;

            var breakStart = breakItem.StartDateTime;
            var breakEnd = breakItem.EndDateTime;

            // StartDate and EndDate mark which break field each message belongs to.
            validationResults.Add(new BreakValidationResult { IsValid = breakItem.HasStartBreak, Message = GetTranslation("BreakStartTimeIsRequired"), StartDate = true });
            validationResults.Add(new BreakValidationResult { IsValid = breakItem.HasEndBreak, Message = GetTranslation("BreakEndTimeIsRequired"), EndDate = true });
            // Only the times that are present are range-checked; if clockIn or clockOut is null,
            // the lifted comparisons are false and the check fails.
            validationResults.Add(new BreakValidationResult
            {
                IsValid = (!breakItem.HasStartBreak || (breakStart >= clockIn && breakStart <= clockOut))
                            &&
                          (!breakItem.HasEndBreak || (breakEnd >= clockIn && breakEnd <= clockOut)),
                Message = GetTranslation("UnpaidTimeEnteredDoesNotFallWithinTimeWorked"),
                StartDate = true,
                EndDate = true
            });
            // The comparison is strict, so a break whose start and end are equal fails.
            validationResults.Add(new BreakValidationResult
            {
                IsValid = (breakItem.HasStartBreak && breakItem.HasEndBreak) ? breakEnd > breakStart : true,
                Message = GetTranslation("BreakEndTimeMustBeAfterTheBreakStartTime"),
                EndDate = true
            });

            // Only other breaks with both times are compared; the reference comparison skips the
            // break being validated.
            foreach (var item in items.OfType<EditShiftBreakViewModel>().Where(i => i.HasStartBreak && i.HasEndBreak))
            {
                if ((object)item != (object)breakItem)
                {
                    if (item.EndDateTime != DateTime.MinValue)
                    {
                        var startBreakItem = item.StartDateTime;
                        var endBreakItem = item.EndDateTime;
                        // Boundaries may touch: 12:00–12:30 against 12:30–13:00 matches none of
                        // the three cases and is not flagged.
                        var isOverlap = ((breakStart >= startBreakItem && breakStart < endBreakItem) ||
                                         (breakEnd > startBreakItem && breakEnd <= endBreakItem) ||
                                         (breakStart <= startBreakItem && breakEnd >= endBreakItem));
                        validationResults.Add(new BreakValidationResult { IsValid = !isOverlap, Message = GetTranslation("BreakTimesMustNotOverlap"), StartDate = true, EndDate = true });
                        // Stopping at the first overlap limits the output to one overlap message.
                        if (isOverlap)
                            break;
                    }
                }
            }
            return validationResults;
        }

        public ICollection<ListItemViewModel> GetItemsWithAdjustedReferenceDateTime(ICollection<ListItemViewModel> items)
        {
            var clockInTime = items.OfType<EditShiftClockInOutViewModel>().First();
            var clockOutTime = items.OfType<EditShiftClockInOutViewModel>().Last();
            var breaks = items.OfType<EditShiftBreakViewModel>();

            // If either end of the shift is missing, the items are returned unchanged.
            if (clockInTime.DateTimeItem == null || clockOutTime.DateTimeItem == null)
                return items;

            var clockInShift = ((DateTime)clockInTime.DateTimeItem).TimeOfDay;
            DateTime startOfDay = ((DateTime)clockInTime.DateTimeItem).Date;
            DateTime startOfNextDay = TimeHelpers.Tomorrow((DateTime)clockInTime.DateTimeItem).Date;

            // A clock-out at or before the clock-in time of day goes to the next day: in 22:00,
            // out 06:00 lands on the following date, and an equal time means a full 24-hour shift.
            clockOutTime.UpdateDate(((DateTime)clockOutTime.DateTimeItem).TimeOfDay <= clockInShift ? startOfNextDay : startOfDay);

            foreach (var breakItem in breaks)
            {
                DateTime? breakStartTime = null;
                if (breakItem.StartDateTime != null)
                {
                    breakStartTime = (((DateTime)breakItem.StartDateTime).TimeOfDay <= clockInShift) ? startOfNextDay : startOfDay;

                    breakItem.UpdateStartDay(breakStartTime.Value);
                }

                // An end day is only adjusted when a start day was set in this pass.
                if (breakItem.EndDateTime != null && breakStartTime != null)
                {
                    var breakEndTime = (((DateTime)breakItem.EndDateTime).TimeOfDay <= clockInShift) ? startOfNextDay : startOfDay;

                    // This keeps the end day from falling before the start day: with clock-in
                    // 22:00, a break from 05:00 to 23:00 would put its end on the first day, so it
                    // is raised to the next day.
                    if ((DateTime)breakStartTime > breakEndTime)
                        breakEndTime = (DateTime)breakStartTime;

                    breakItem.UpdateEndDay(breakEndTime);
                }
            }
            // The same collection is returned, with its items changed in place.
            return items;
        }
    }
}
