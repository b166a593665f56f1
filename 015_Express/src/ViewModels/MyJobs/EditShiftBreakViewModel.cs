using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Express.Helpers;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Models;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Express.ViewModels.MyJobs
{
    /// <summary>
    /// A model for the start and end date/times used by the item container on the "Edit Hours" page.
    /// </summary>
    public class EditShiftBreakViewModel : EditShiftItemViewModel
    {
        /// <summary>
        /// An operation that produces the title text to be shown for the start date/time; the text will change based on the
        /// position of the break item. If you want to provide a static title text, simply provide this function as
        /// "() => "Start Date Title Text"".
        /// </summary>
        public string StartTitle => StartTitleProvider?.Invoke();

        /// <summary>
        /// An operation that produces the title text to be shown for the end date/time; the text will change based on the
        /// position of the break item. If you want to provide a static title text, simply provide this function as
        /// "() => "End Date Title Text"".
        /// </summary>
        public string EndTitle => EndTitleProvider?.Invoke();

        /// <summary>
        /// A break counts as empty only when both start and end are unset, so a half-filled break
        /// is not empty.
        /// </summary>
        public bool IsEmpty => !StartDateTime.HasValue && !EndDateTime.HasValue;

        public bool HasStartBreak => StartDateTime.HasValue;

        public bool HasEndBreak => EndDateTime.HasValue;

        /// <summary>
        /// The check compares dates only, so 00:30 on the day after the shift date counts as next
        /// day. A null start gives false.
        /// </summary>
        public bool IsStartNextDay => StartDateTime?.Date > _shiftDate.Date;

        public Coordinates Coordinates { get; set; }

        public bool IsEndNextDay => EndDateTime?.Date > _shiftDate.Date;

        /// <summary>
        /// The function to be used to produce the title text to be shown for the starting date/time for this break.
        /// The title may change depending on the break's index. For static text function can be defined as
        /// "() => "Title Text"".
        /// </summary>
        public Func<string> StartTitleProvider { get; set; }

        /// <summary>
        /// The function to be used to produce the title text to be shown for the ending date/time for this break.
        /// The title may change depending on the break's index. For static text function can be defined as
        /// "() => "Title Text"".
        /// </summary>
        public Func<string> EndTitleProvider { get; set; }

        /// <summary>
        /// The date/time the picker opens at when the break has no start value.
        /// </summary>
        public DateTime DefaultPickerStartDateTime { get; set; }

        public DateTime DefaultPickerEndDateTime { get; set; }
        private string _startDateTimeDisplayValue;

        public string StartDateTimeDisplayValue
        {
            get => _startDateTimeDisplayValue;
            set => SetProperty(ref _startDateTimeDisplayValue, value);
        }

        /// <summary>
        /// Along with the base notifications, the start and end flags are raised so each field can
        /// show its own error state.
        /// </summary>
        protected override void RaisePropertiesOnValidationResultsChange()
        {
            base.RaisePropertiesOnValidationResultsChange();
            RaisePropertyChanged(() => IsEndFieldValid);
            RaisePropertyChanged(() => IsStartFieldValid);
        }

        /// <summary>
        /// Only BreakValidationResult entries can mark a single side invalid. Any other result type
        /// leaves both per-field flags true.
        /// </summary>
        public bool IsStartFieldValid => !ValidationResults.OfType<BreakValidationResult>().Any(r => r.StartDate && !r.IsValid);
        public bool IsEndFieldValid => !ValidationResults.OfType<BreakValidationResult>().Any(r => r.EndDate && !r.IsValid);

        private System.DateTime? _startDateTime;

        /// <summary>
        /// A Shift Timeline nullable DateTime field that represents a shift break's "Start" breakpoint and is subject
        /// to validation checks. For example, the value of the break's "Start" can't be before the beginning of
        /// the shift or after the end of the shift. The value can only be a valid date/time or null.
        /// </summary>
        /// <value>The new date/time value.</value>
        public DateTime? StartDateTime
        {
            get => _startDateTime;
            set
            {
                // SetProperty runs first so that the display text and next-day flag are worked out
                // from the new value.
                SetProperty(ref _startDateTime, value);
                // When the picker gave a date in January of year one, the adjustment assigns the
                // shift's year and month back to StartDateTime.
                AdjustYearAndMonthIfNecessary(StartDateTime);
                // The display value is the stored time as hours and minutes with AM/PM. Seconds
                // were already dropped by SetDateTime.
                StartDateTimeDisplayValue = TimeHelpers.HhMmAmPmFormat(StartDateTime);
                RaisePropertyChanged(() => IsStartNextDay); // needed for the item's subtitle that will show "next day" when appropriately
            }
        }

        private string _endDateTimeDisplayValue;

        public string EndDateTimeDisplayValue
        {
            get => _endDateTimeDisplayValue;
            set => SetProperty(ref _endDateTimeDisplayValue, value);
        }

        private System.DateTime? _endDateTime;

        /// <summary>
        /// A Shift Timeline nullable DateTime field that represents a shift break's "End" breakpoint and is subject
        /// to validation checks. For example, the value of the break's "End" can't be before its "Start" or after
        /// the end of the shift. The value can only be a valid date/time or null.
        /// </summary>
        /// <value>The new date/time value.</value>
        public DateTime? EndDateTime
        {
            get => _endDateTime;
            set
            {
                // This follows the same order as StartDateTime: store the value, then refresh the
                // text and the next-day flag.
                SetProperty(ref _endDateTime, value);
                AdjustYearAndMonthIfNecessary(EndDateTime);
                EndDateTimeDisplayValue = TimeHelpers.HhMmAmPmFormat(EndDateTime);
                RaisePropertyChanged(() => IsEndNextDay); // needed for the item's subtitle that will show "next day" when appropriately
            }
        }

        /// <summary>
        /// A title rendered on the clear start/ end DateTime item. 
        /// </summary>
        public string RemoveButtonTitle { get; set; }

        public ICommand ActivateStartDatePickerViewCommand => new MvxCommand(OnActivateStartDatePickerView);

        public ICommand ActivateEndDatePickerViewCommand => new MvxCommand(OnActivateEndDatePickerView);

        /// <summary>
        /// Constructs a date time field value whether or not one of its base "calendar" date time value is provided.
        /// </summary>
        public EditShiftBreakViewModel(DateTime? startDate, DateTime? endDate, DateTime shiftDate, int timeCaptureId) : base(shiftDate, timeCaptureId)
        {
            // Both values go through SetDateTime so that stored times never carry seconds.
            StartDateTime = SetDateTime(startDate);
            EndDateTime = SetDateTime(endDate);
        }

        void AdjustYearAndMonthIfNecessary(DateTime? date)
        {
            // The year and month are compared against DateTime.MinValue, meaning 1 January of year
            // 1. A null date fails both checks, so nothing is done.
            if (date?.Month == DateTime.MinValue.Month && date?.Year == DateTime.MinValue.Year)
            {
                // When the start date is changed without a prior date selection or form initialization, a date without
                // the month/year will be assigned by the date picker. Here, since the picker only provides a day value,
                // a date only with day is treated as an empty time and then the month/year values are set to match that
                // of the shift day.
                var adjusted = date.Value.SetYear(_shiftDate.Year, false).AddMonths(_shiftDate.Month - 1);
                if (_startDateTime == date) StartDateTime = adjusted;
                else if (_endDateTime == date) EndDateTime = adjusted;
            }
        }

        // These methods are used in order to keep the break's start and end dates in order when editting the day of the shift.
        public void UpdateStartDay(DateTime referenceDate) 
        {
            // This moves the start onto the reference date and keeps its time of day. A null start
            // stays null.
            StartDateTime = StartDateTime?.SetDate(referenceDate, false);
            RaisePropertyChanged(() => IsStartNextDay);
        }

        public void UpdateEndDay(DateTime referenceDate) 
        {
            // This moves the end onto the reference date and keeps its time of day. A null end
            // stays null.
            EndDateTime = EndDateTime?.SetDate(referenceDate, false);
            RaisePropertyChanged(() => IsStartNextDay);
        }

        /// <summary>
        /// Activates full page DateTime view.
        /// </summary>
        private void OnActivateStartDatePickerView()
        {
            // The shared picker delegates are pointed at the start field before the picker opens.
            // The end command repoints them, so the one set last decides which field the picker
            // edits.
            UpdateDateSelector = newDateTime => StartDateTime = SetDateTime(newDateTime);
            // When the start is empty, the picker opens at the default start, which is midnight on
            // the shift start date.
            GetDateSelector = () => StartDateTime ?? DefaultPickerStartDateTime;

            // The parent viewmodel, which handles all of the items in the container on the Edit Hours view, will handle
            // how to navigate to a child view; `this` is the child view/viewmodel calling.
            ActivatePickerViewCommand?.Execute(this);
        }

        private void OnActivateEndDatePickerView()
        {
            // This points the shared picker delegates at the end field. Picked values lose their
            // seconds on the way in.
            UpdateDateSelector = newDateTime => EndDateTime = SetDateTime(newDateTime);
            // When the end is empty, the picker opens at midnight on the shift end date.
            GetDateSelector = () => EndDateTime ?? DefaultPickerEndDateTime;

            // The parent viewmodel, which handles all of the items in the container on the Edit Hours view, will handle
            // how to navigate to a child view; `this` is the child view/viewmodel calling.
            ActivatePickerViewCommand?.Execute(this);
        }
    }
}
