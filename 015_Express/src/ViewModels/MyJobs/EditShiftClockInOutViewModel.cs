using System;
using Express.Helpers;
using Express.MobileApi.Dto.Parameters.Shared;
using MvvmCross.Commands;

namespace Express.ViewModels.MyJobs
{
    /// <summary>
    /// Represents the clock-in or clock-out action for the shifts.
    /// </summary>
    public class EditShiftClockInOutViewModel : EditShiftItemViewModel
    {
        private string _dateTimeDisplayValue;
        private DateTime? _dateTimeItem;
        bool _isClockOut, _isEnabled;

        /// <summary>
        /// Indicates whether or not the date has a value.
        /// </summary>
        public bool DateHasValue => DateTimeItem.HasValue;

        /// <summary>
        /// The dates alone are compared with the shift date. A clock-out at 01:00 on the following
        /// day shows as next day, and an empty item gives false.
        /// </summary>
        public bool IsNextDay => DateTimeItem?.Date > _shiftDate.Date;
        
        /// <summary>
        /// The default calendar date/ time to open in the time picker when the item does not have a value.
        /// </summary>
        public DateTime DefaultPickerDateTime { get; set; }

        public string DateTimeDisplayValue
        {
            get => _dateTimeDisplayValue;
            set => SetProperty(ref _dateTimeDisplayValue, value);
        }

        public DateTime? DateTimeItem
        {
            get => _dateTimeItem;
            set
            {
                // The value is stored before the display text and next-day flag are refreshed,
                // since both read DateTimeItem.
                SetProperty(ref _dateTimeItem, value);
                DateTimeDisplayValue = TimeHelpers.HhMmAmPmFormat(DateTimeItem);
                RaisePropertyChanged(() => IsNextDay); // needed for the item's subtitle that will show "next day" when appropriately
            }
        }

        public bool IsClockOut
        {
            get => _isClockOut;
            set => SetProperty(ref _isClockOut, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public Coordinates Coordinates { get; set; }

        /// <summary>
        /// Constructs a DateTime field object to be used to represent the shift start or end in either "edit hours"
        /// view or edit shifts view. If the provided value is null, the field is left empty.
        /// </summary>
        public EditShiftClockInOutViewModel(DateTime? dateTime, DateTime shiftDate, int timeCaptureId) : base(shiftDate, timeCaptureId)
        {
            // The value passes through SetDateTime, so 08:15:42 is stored as 08:15:00.
            DateTimeItem = SetDateTime(dateTime);
            
            // A clock row has only one value, so the picker delegates are set once here rather
            // than on each activation.
            UpdateDateSelector = newDateTime => DateTimeItem = SetDateTime(newDateTime);
            // An empty row opens the picker at DefaultPickerDateTime. That value is 23:59 on the
            // shift date unless the factory was given a time.
            GetDateSelector = () => DateTimeItem ?? DefaultPickerDateTime;
        }

        /// <summary>
        /// Used to clear the date item and reset it back to an "empty" field which should be null for the nullable
        /// date time fields.
        /// </summary>
        public void Clear() => DateTimeItem = null;

        /// <summary>
        /// Used to move the item's date/time value onto the given reference date.
        /// </summary>
        /// <param name="referenceDate">The new reference date.</param>
        public void UpdateDate(DateTime referenceDate) 
        {
            // This moves the time of day onto the reference date and leaves an empty item empty.
            DateTimeItem = DateTimeItem?.SetDate(referenceDate, false);
            RaisePropertyChanged(() => IsNextDay);
        }
    }
}
