/*
 * Holds a shift's pay rate, its duration in minutes and two label texts, and formats that duration
 * as hours and minutes for display.
 */
using System;
using MvvmCross.ViewModels;

namespace Express.ViewModels.MyJobs.JobDetailsSection
{
    public class ShiftDetailsSectionViewModel : MvxViewModel
    {
        private int _thisShiftDuration;
        public int ThisShiftDuration
        {
            get => _thisShiftDuration;
            set
            {
                // Negative durations are rejected here, so CurrentHours never formats a negative
                // span.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(ThisShiftDuration), value,
                        $"Cannot be less than 0");
                }
                _thisShiftDuration = value;
            }
        }
        public string CurrentHours
        {
            get
            {
                var time = TimeSpan.FromMinutes(ThisShiftDuration);
                // For example, 135 minutes gives TotalHours 2.25, which is cast down to 2, and
                // Minutes 15, so the result is "2 h 15 min". 1500 minutes gives "25 h 0 min"
                // because whole hours are not wrapped at a day.
                return $"{(int)time.TotalHours} h {time.Minutes} min";
            }
        }

        public string PayRate { get; set; }
        public string PayRateLabelText { get; set; }
        public string CurrentHoursLabelText { get; set; }
    }
}
