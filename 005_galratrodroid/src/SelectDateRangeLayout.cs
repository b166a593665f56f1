/*
 * A layout of two text views holding a start date and an end date, shown as yyyy/MM/dd. Tapping
 * either one opens the date picker. A confirmed pick goes through setDateStartAndEnd, which keeps
 * the end on or after the start, updates both texts and raises DateStartOrEndChanged.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// A start and an end date; tapping one opens the date picker, and a confirmed date (or
	/// setDateStartAndEnd) raises DateStartOrEndChanged. The end is never before the start.
	/// </summary>
	[Register("galratro.droid.SelectDateRangeLayout")]
	public class SelectDateRangeLayout : LinearLayout
	{
		const string DATE_FORMAT = "yyyy/MM/dd";
		AppCore core = ApplicationCore.instance;
		TextView txtDateStart;
		TextView txtDateEnd;

		public DateTime DateStart { get; private set; }
		public DateTime DateEnd { get; private set; }
		public event EventHandler DateStartOrEndChanged;

		public SelectDateRangeLayout (Context context) : base (context) { Initialize (); }
		public SelectDateRangeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { Initialize (); }

		void Initialize ()
		{
			txtDateStart = new TextView (Context) { Id = Resource.Id.txtDateStart };
			txtDateEnd = new TextView (Context) { Id = Resource.Id.txtDateEnd };
			AddView (txtDateStart);
			AddView (txtDateEnd);
			// Only the confirm callback acts; the other two do nothing. Picking a start three days
			// after the current end moves the end forward to that same day.
			txtDateStart.Click += (s, e) => PopupViewHelper.showDatePickerDialog (Context, core.lang ("START_DATE"), DateStart,
				d => { }, d => setDateStartAndEnd (d.Date, DateEnd < d.Date ? d.Date : DateEnd), () => { });
			// Picking an end before the current start moves the start back to that day, so both
			// hold the picked date.
			txtDateEnd.Click += (s, e) => PopupViewHelper.showDatePickerDialog (Context, core.lang ("END_DATE"), DateEnd,
				d => { }, d => setDateStartAndEnd (DateStart > d.Date ? d.Date : DateStart, d.Date), () => { });
		}

		public void setDateStartAndEnd (DateTime start, DateTime end)
		{
			DateStart = start;
			// This clamp also applies to direct callers: an end before the start becomes the
			// start, so the range can shrink to one day but never invert.
			DateEnd = end < start ? start : end;
			txtDateStart.Text = DateStart.ToString (DATE_FORMAT);
			txtDateEnd.Text = DateEnd.ToString (DATE_FORMAT);
			// Raised on every call, even when neither date changed.
			DateStartOrEndChanged?.Invoke (this, EventArgs.Empty);
		}
	}
}
