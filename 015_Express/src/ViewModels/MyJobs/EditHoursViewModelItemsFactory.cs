using System;
using System.Linq;

using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Express.ViewModels.MyJobs
{
    /// <summary>
    /// Builds the rows of the Edit Hours list: clock-in first, then breaks in start-time order,
    /// then clock-out, then the add-break row.
    /// </summary>
    public static class EditHoursViewModelItemsFactory
    {
        internal static MvxObservableCollection<ListItemViewModel> CreateObservableItemCollection(this EditHoursViewModel viewModel)
        {
            var shift = viewModel.CurrentDay;

            // ShiftStart must have a value, because .Value throws otherwise. An open shift with no
            // end is treated as ending at 23:59 on the start day.
            DateTime inoutDate = shift.ShiftStart.Value,
                    shiftEnd = shift.ShiftEnd ?? shift.ShiftStart.Value.Date.AddHours(23).AddMinutes(59);

            // When the day has no Paid event, a placeholder is built so the clock rows still have
            // a source. The placeholder flag makes both rows start empty.
            var shiftEvent = shift.Events.FirstOrDefault(e => e.EventType == TimeCardEventType.Paid)
                ?? new Models.TimeCard.TimeCardEventWithPlaceholder
                {
                    EventType = TimeCardEventType.Paid,
                    StartTime = inoutDate,
                    EndTime = shiftEnd,
                    Coordinates = viewModel.CurrentLocationCoordinates,
                    IsPlaceholder = true
                };

            // The order here is fixed: clock-in sits at 0, clock-out at 1 and add-break at 2.
            // Breaks are then inserted between clock-in and clock-out.
            var footer = new MvxObservableCollection<ListItemViewModel>
            {
                CreateClockItemViewModel(viewModel, shiftEvent, false),
                CreateClockItemViewModel(viewModel, shiftEvent, true),
                CreateAddBreakItemViewModel(viewModel)
            };

            var listItems = viewModel.CurrentDay.Events
                .Where(e => e.EventType == TimeCardEventType.Unpaid)
                .OrderBy(e => e.StartTime);

            // Starting after the `clock in` view; add the shift's breaks chronologically.
            var i = 0;
            foreach (var breakEvent in listItems)
            {
                // The pre-increment inserts at 1, 2, 3 and so on. Each insert pushes clock-out and
                // add-break down, so with two breaks the final order is in, break, break, out,
                // add.
                footer.Insert(++i, CreateBreakItemViewModel(viewModel, breakEvent));
            }

            return footer;
        }

        public static EditShiftClockInOutViewModel CreateClockItemViewModel(
            this EditHoursViewModel viewModel,
            ITimeCardEvent timeCardEvent,
            bool isClockOut)
        {
            // Only the placeholder subtype carries IsPlaceholder, and any other event counts as
            // real.
            var isPlaceholder = timeCardEvent is Models.TimeCard.TimeCardEventWithPlaceholder
                && ((Models.TimeCard.TimeCardEventWithPlaceholder)timeCardEvent).IsPlaceholder;

            // The && binds tighter than ||. A row is empty when it is a clock-out whose event has
            // no end, or when the event is a placeholder on either side.
            var noTime = timeCardEvent.EndTime == null && isClockOut || isPlaceholder;
            var dateTime = isClockOut ? timeCardEvent.EndTime : timeCardEvent.StartTime;

            // When the row is empty, a null is passed so the field shows no time even though the
            // placeholder carries times.
            var clockEvent = new EditShiftClockInOutViewModel(
                noTime ? null : dateTime,
                viewModel.CurrentDay.ShiftStart.Value.Date,
                timeCardEvent.TimeCaptureId
            )
            {
                Title = isClockOut ? viewModel.GetTranslation("ClockOut") : viewModel.GetTranslation("ClockIn"),
                // Disable the clock-out if it's an open shift i.e. user has not clocked-out yet, and it's also the placeholder event i.e. the shift has no other events
                IsEnabled = !(isClockOut && noTime && isPlaceholder),
                IsClockOut = isClockOut
            };
            // The default calendar date/ time to open in the time picker when the item does not have a value.
            clockEvent.DefaultPickerDateTime = clockEvent.SetDateTime(dateTime ?? viewModel.CurrentDay.ShiftStart.Value.Date.AddHours(23).AddMinutes(59)).Value;
            // Every change to the row is reported to the parent, which rechecks the whole
            // timeline.
            clockEvent.PropertyChanged += viewModel.TimelineChanged;
            clockEvent.ActivatePickerViewCommand = new MvxCommand(() => viewModel.ShowPicker(clockEvent));

            return clockEvent;
        }

        private static EditShiftBreakViewModel CreateBreakItemViewModel(
            this EditHoursViewModel viewModel, ITimeCardEvent timeCardEvent)
        {
            // Passing a null event gives an empty break for the add-break row, with TimeCaptureId
            // 0.
            var breakEvent = new EditShiftBreakViewModel(
                    timeCardEvent?.StartTime,
                    timeCardEvent?.EndTime,
                    viewModel.CurrentDay.ShiftStart.Value.Date,
                    timeCardEvent?.TimeCaptureId ?? 0)
                    {
                        RemoveButtonTitle = viewModel.GetTranslation("RemoveBreak")
                    };

            // Keep the break number up to date whenever the viewModel is shown.
            breakEvent.StartTitleProvider = () => $"{viewModel.GetTranslation("Break")} {GetBreakNumber(viewModel, breakEvent)} - {viewModel.GetTranslation("Start")}";
            breakEvent.EndTitleProvider = () => $"{viewModel.GetTranslation("Break")} {GetBreakNumber(viewModel, breakEvent)} - {viewModel.GetTranslation("End")}";

            // The default calendar date/ time to open in the time picker when the item does not have a value.
            breakEvent.DefaultPickerEndDateTime = breakEvent.SetDateTime((viewModel.CurrentDay.ShiftEnd ?? viewModel.CurrentDay.ShiftStart.Value).Date).Value;
            breakEvent.DefaultPickerStartDateTime = breakEvent.SetDateTime(viewModel.CurrentDay.ShiftStart.Value.Date).Value;

            // Selecting a break row removes that break.
            breakEvent.SelectionCommand = new MvxCommand(() => viewModel.RemoveBreak(breakEvent));
            breakEvent.PropertyChanged += viewModel.TimelineChanged;
            breakEvent.ActivatePickerViewCommand = new MvxCommand(() => viewModel.ShowPicker(breakEvent));

            return breakEvent;
        }

        // To help assign the correct shift item breaks to their titles i.e. "Break 2 - Start".
        static int GetBreakNumber(EditHoursViewModel viewModel, EditShiftBreakViewModel breakVm) =>
            viewModel.Items.Where(v => v is EditShiftBreakViewModel).ToList().IndexOf(breakVm) + 1;

        /// <summary>
        /// Each tap creates a new empty break row and hands it to the parent to add.
        /// </summary>
        static ListItemViewModel CreateAddBreakItemViewModel(this EditHoursViewModel viewModel) => new ListItemViewModel
        {
            Title= viewModel.GetTranslation("AddBreak"),
            SelectionCommand = new MvxCommand(() => viewModel.AddBreak(CreateBreakItemViewModel(viewModel, null))),
            CanSelect = true
        };
    }
}
