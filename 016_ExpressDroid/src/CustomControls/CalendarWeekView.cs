/*
 * Shows one week as seven bound day cells in a horizontal MvvmCross layout. Each cell is backed by
 * a CalendarWeekItemViewModel and drawn with the calendar_week_item template. Setting StartingDate
 * rebuilds all seven item view models, which drops any selection, marks and tap handler. So
 * StartingDate must be set before SelectedDate, MarkedDates and SelectedDayHandler, all of which
 * read or write the current ItemsSource and need it to be non-null. Tapping a cell runs that
 * item's SelectCommand, which passes the day's date to the shared SelectedDayHandler, and
 * GetFirstScheduledDayPosition turns the first marked day's cell into a window offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;
using Express.Helpers;
using Express.Resources;
using Java.Lang;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;

namespace Express.Droid.CustomControls
{
    public sealed class CalendarWeekView : MvxLinearLayout
    {
        /// <summary>
        /// Fixed horizontal shift in pixels added to the X value that GetFirstScheduledDayPosition
        /// returns.
        /// </summary>
        private const int _xCorrector = -15;

        public IEnumerable<CalendarWeekItemViewModel> ItemsSource
        {
            get => base.ItemsSource as IEnumerable<CalendarWeekItemViewModel>;
            set => base.ItemsSource = value;
        }

        public DateTime StartingDate
        {
            get => _startingDate;
            set
            {
                // Compares only the calendar day, so assigning the same day with a different time
                // neither rebuilds the items nor updates the stored value.
                if (_startingDate.Date != value.Date)
                {
                    SetStartingDate(value);
                    
                    _startingDate = value;
                }
            }
        }

        private void SetStartingDate(DateTime startingDate)
        {
            // Builds one item per day, from startingDate through startingDate plus six days; the
            // loop below then sets layout params on whatever children the layout holds at that
            // point.
            ItemsSource = new List<CalendarWeekItemViewModel>(Enumerable.Range(0, 7)
                .Select(offset => new CalendarWeekItemViewModel{Date = startingDate.AddDays(offset)}));

            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                // Width 0 with weight 1 and height -1 (match parent) splits the row equally, so
                // each of seven cells gets a seventh of the width.
                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(0, -1, 1.0f);
                child.LayoutParameters = lp;
            }
        }

        public DateTime SelectedDate
        {
            // Reads the first selected item; with nothing selected FirstOrDefault yields null, so
            // a selection must exist before this is read.
            get => ItemsSource.FirstOrDefault(vm => vm.Selected).Date;
            set
            {
                foreach (var itemVm in ItemsSource)
                {
                    // Selects exactly the items whose calendar day equals value's day and
                    // deselects all others; a date outside the week leaves none selected.
                    itemVm.Selected = value.Date == itemVm.Date.Date;
                }
            }
        }

        public IEnumerable<DateTime> MarkedDates
        {
            get => ItemsSource
                .Where(vm => vm.Marked)
                .Select(vm => vm.Date);
            // Only adds marks: dates already marked stay marked, dates outside the week are
            // skipped, and marks are cleared only when StartingDate rebuilds the items.
            set
            {
                foreach (DateTime markedDate in value)
                {
                    var day = ItemsSource
                        .FirstOrDefault(vm => vm.Date.Date == markedDate.Date);
                    
                    if (day != null)
                        day.Marked = true;
                }
            }
        }

        public MvxCommand<DateTime> SelectedDayHandler
        {
            // All items share one command; the getter reports the first item's, or null when the
            // list is empty.
            get => ItemsSource.FirstOrDefault()?.SelectedDayHandler;
            set
            {
                foreach (var itemVm in ItemsSource)
                {
                    itemVm.SelectedDayHandler = value;
                }
            }
        }

        /// <summary>
        /// MinValue makes the first assignment of any later day rebuild the items.
        /// </summary>
        private DateTime _startingDate = DateTime.MinValue;

        public CalendarWeekView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Horizontal;

            ItemTemplateId = Resource.Layout.calendar_week_item;
        }

        /// <summary>
        /// Returns (X, Y) for the first marked day whose cell is found: X is a quarter of the
        /// cell's width plus _xCorrector, Y is the cell's top in the window plus its height, just
        /// below the cell; a 120 px wide, 80 px tall cell at window Y 400 gives (15, 480). Returns
        /// null when no marked day yields a cell.
        /// </summary>
        public Tuple<int, int> GetFirstScheduledDayPosition()
        {
            int position = 0;
            int[] location = new int[2];

            foreach (CalendarWeekItemViewModel vm in ItemsSource)
            {
                if (vm.Marked)
                {
                    var child = GetChildAt(position++);
                    if (child != null)
                    {
                        child.GetLocationInWindow(location);

                        location[0] = child.Width / 4 + _xCorrector;
                        location[1] = location[1] + child.Height;

                        return new Tuple<int, int>(location[0], location[1]);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// One day cell's state; changing Date also raises Day and DayOfTheWeek, since both are
        /// derived from it.
        /// </summary>
        public class CalendarWeekItemViewModel : MvxViewModel
        {
            private DateTime _date;

            public DateTime Date
            {
                get => _date;
                set
                {
                    if (_date != value)
                    {
                        _date = value;

                        RaisePropertyChanged(() => Date);
                        RaisePropertyChanged(() => Day);
                        RaisePropertyChanged(() => DayOfTheWeek);
                    }
                }
            }

            private bool _selected;

            public bool Selected
            {
                get => _selected;
                set
                {
                    if (_selected != value)
                    {
                        _selected = value;
                        
                        RaisePropertyChanged(() => Selected);
                    }
                }
            }

            private bool _marked;

            public bool Marked
            {
                get => _marked;
                set
                {
                    if (_marked != value)
                    {
                        _marked = value;
                        
                        RaisePropertyChanged(() => Marked);
                    }
                }
            }

            public string Day => Date.Day.ToString(CultureInfo.InvariantCulture);

            /// <summary>
            /// Indexes the abbreviated day names by DayOfWeek, where Sunday is 0, in the culture
            /// CultureHelper returns.
            /// </summary>
            public string DayOfTheWeek => CultureHelper.GetCurrentOrDefaultCultureInfo().DateTimeFormat.AbbreviatedDayNames[(int)Date.DayOfWeek];

            /// <summary>
            /// Creates a new command on every read; running it invokes SelectedDayHandler without a
            /// null check, so the handler must be assigned first.
            /// </summary>
            public MvxCommand SelectCommand => new MvxCommand(() => SelectedDayHandler.Execute(Date));
            
            public MvxCommand<DateTime> SelectedDayHandler { get; set; }

            /// <summary>
            /// Compares calendar days against the device's local date.
            /// </summary>
            public bool IsToday => Date.Date == DateTime.Today.Date;
        }
    }
}
