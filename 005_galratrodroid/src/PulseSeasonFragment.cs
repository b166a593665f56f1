/*
 * Shows one season of pulse readings as a line chart, an average, a maximum and a minimum with
 * their times, and an average for each of the three months in the period. The host activity
 * supplies a shared PulseHistoryViewModel in OnAttach. OnCreateView binds the widgets, subscribes
 * to the model's DataUpdated event, switches the model to Duration.Season and renders once. The
 * buttons and horizontal flings call next or previous on the model, and each DataUpdated event is
 * redrawn on the UI thread through updateView.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Java.Interop;
using Java.Lang;

using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	public class PulseSeasonFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Local copy of the readings the chart draws. It is filled only on a "reload" update and
		/// emptied on every other update, and its count decides whether the empty message or the
		/// scroll view is shown.
		/// </summary>
		List<MeasureValue> source = new List<MeasureValue>();

		PulseHistoryViewModel model;
		AppCore core;

		GestureDetector gestureDetector;

		View view;

		ImageButton btnAfter;
		ImageButton btnBefore;

		TextView txtDuration;

		TextView lblAvgTitle;
		TextView lblAvgValue;
		TextView lblAvgUnit;

		TextView lblMaxTitle;
		TextView lblMaxValue;
		TextView lblMaxDate;

		TextView lblMinTitle;
		TextView lblMinValue;
		TextView lblMinDate;

		TextView lblSeasonTitle;

		TextView lblSeasonFirstTitle;
		TextView lblSeasonFirstValue;
		TextView lblSeasonFirstUnit;

		TextView lblSeasonMiddleTitle;
		TextView lblSeasonMiddleValue;
		TextView lblSeasonMiddleUnit;

		TextView lblSeasonLastTitle;
		TextView lblSeasonLastValue;
		TextView lblSeasonLastUnit;

		TextView txtEmpty;
		ScrollView scrollView;
		RelativeLayout rlEmpty;

		PulseLineChartView PulseLineChartView;

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// The model is taken only when the host implements IHistoryViewModelProvider and its
			// model is a PulseHistoryViewModel. Otherwise the as cast leaves it null.
			if(context is IHistoryViewModelProvider)
			{
				this.model = (context as IHistoryViewModelProvider).model as PulseHistoryViewModel;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;
			view = inflater.Inflate(Resource.Layout.pulse_season, container, false);

			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);

			txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
            rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
            scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);

            txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);

			lblAvgTitle = view.FindViewById<TextView>(Resource.Id.lblAvgTitle);
			lblAvgValue = view.FindViewById<TextView>(Resource.Id.lblAvgValue);
			lblAvgUnit = view.FindViewById<TextView>(Resource.Id.lblAvgUnit);

			lblMaxTitle = view.FindViewById<TextView>(Resource.Id.lblMaxTitle);
			lblMaxValue = view.FindViewById<TextView>(Resource.Id.lblMaxValue);
			lblMaxDate = view.FindViewById<TextView>(Resource.Id.lblMaxDate);

			lblMinTitle = view.FindViewById<TextView>(Resource.Id.lblMinTitle);
			lblMinValue = view.FindViewById<TextView>(Resource.Id.lblMinValue);
			lblMinDate = view.FindViewById<TextView>(Resource.Id.lblMinDate);

			lblSeasonTitle = view.FindViewById<TextView>(Resource.Id.lblSeasonTitle);

			lblSeasonFirstTitle = view.FindViewById<TextView>(Resource.Id.lblSeasonFirstTitle);
			lblSeasonFirstValue = view.FindViewById<TextView>(Resource.Id.lblSeasonFirstValue);
			lblSeasonFirstUnit = view.FindViewById<TextView>(Resource.Id.lblSeasonFirstUnit);

			lblSeasonMiddleTitle = view.FindViewById<TextView>(Resource.Id.lblSeasonMiddleTitle);
			lblSeasonMiddleValue = view.FindViewById<TextView>(Resource.Id.lblSeasonMiddleValue);
			lblSeasonMiddleUnit = view.FindViewById<TextView>(Resource.Id.lblSeasonMiddleUnit);

			lblSeasonLastTitle = view.FindViewById<TextView>(Resource.Id.lblSeasonLastTitle);
			lblSeasonLastValue = view.FindViewById<TextView>(Resource.Id.lblSeasonLastValue);
			lblSeasonLastUnit = view.FindViewById<TextView>(Resource.Id.lblSeasonLastUnit);

			PulseLineChartView = view.FindViewById<PulseLineChartView>(Resource.Id.PulseLineChartView);

			// OnTouch returns true, so the root view consumes every touch and passes the whole
			// stream to gestureDetector, including the down event a fling starts from.
			view.SetOnTouchListener(this);

			gestureDetector = new GestureDetector(this);

			btnAfter.Click += (sender, e) => {
				if(model == null) return;
				model.next();
			};

			btnBefore.Click += (sender, e) => {
				if(model == null) return;
				model.previous();
			};

			lblAvgTitle.Text = core.lang("AVERAGE_VALUE");
			lblAvgUnit.Text = "BPM";

			lblMaxTitle.Text = core.lang("MAX_VALUE");

			lblMinTitle.Text = core.lang("MIN_VALUE");

			lblSeasonTitle.Text = core.lang("MONTH_AVERAGE_VALUE");
			lblSeasonFirstUnit.Text = "BPM";
			lblSeasonMiddleUnit.Text = "BPM";
			lblSeasonLastUnit.Text = "BPM";

			// Subscribing before thisSeason is called means an update raised while the season is
			// set up still reaches OnDataUpdated.
			model.DataUpdated += OnDataUpdated;

			model.DurationType = Duration.Season;
            model.thisSeason();

            PulseLineChartView.Duration = model.DurationType;
            // This first render uses whatever source holds now, which is empty unless a reload
            // update has already arrived.
            updateView();

            return view;
		}

		/// <summary>
		/// Disposes the Java peers of the bound widgets and clears the fields. Setting view to null
		/// is what makes an OnDataUpdated action already queued on the UI thread return early.
		/// </summary>
		public override void OnDestroyView()
		{
			view.Dispose();
			view = null;

			btnAfter.Dispose();
			btnAfter = null;

			btnBefore.Dispose();
			btnBefore = null;

			txtDuration.Dispose();
			txtDuration = null;

			// Groups
			lblAvgTitle.Dispose();
			lblAvgTitle = null;

			lblAvgValue.Dispose();
			lblAvgValue = null;

			lblAvgUnit.Dispose();
			lblAvgUnit = null;

			lblMaxTitle.Dispose();
			lblMaxTitle = null;

			lblMaxValue.Dispose();
			lblMaxValue = null;

			lblMaxDate.Dispose();
			lblMaxDate = null;

			lblMinTitle.Dispose();
			lblMinTitle = null;

			lblMinValue.Dispose();
			lblMinValue = null;

			lblMinDate.Dispose();
			lblMinDate = null;

			lblSeasonTitle.Dispose();
			lblSeasonTitle = null;

			lblSeasonFirstTitle.Dispose();
			lblSeasonFirstTitle = null;

			lblSeasonFirstValue.Dispose();
			lblSeasonFirstValue = null;

			lblSeasonFirstUnit.Dispose();
			lblSeasonFirstUnit = null;

			lblSeasonMiddleTitle.Dispose();
			lblSeasonMiddleTitle = null;

			lblSeasonMiddleValue.Dispose();
			lblSeasonMiddleValue = null;

			lblSeasonMiddleUnit.Dispose();
			lblSeasonMiddleUnit = null;

			lblSeasonLastTitle.Dispose();
			lblSeasonLastTitle = null;

			lblSeasonLastValue.Dispose();
			lblSeasonLastValue = null;

			lblSeasonLastUnit.Dispose();
			lblSeasonLastUnit = null;

			PulseLineChartView.Dispose();
			PulseLineChartView = null;

			core = null;

			// Without this, the model would keep calling OnDataUpdated after the widgets are gone.
			model.DataUpdated -= OnDataUpdated;

			base.OnDestroyView();
		}

		/// <summary>
		/// Moves the work onto the UI thread, because widgets are touched here and the event may be
		/// raised from another thread.
		/// </summary>
		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				// Both checks guard against an action queued before OnDestroyView ran, since
				// updateView needs the widgets and core.
				if(view == null || core == null) return;
				// Clearing first means any update type other than "reload" redraws with no
				// readings, which shows the empty message.
				source.Clear();
				if(e.UpdateType == "reload")
				{
					// model.values is locked both while it is copied and while updateView runs, so
					// code that locks the same list cannot change it mid-copy.
					lock(model.values)
					{
						source.AddRange(model.values);
						updateView();
					}
				}
				else updateView();

				// After a "clear" has been drawn as empty, the model is asked to reload.
				if(e.UpdateType == "clear")
				{
					model.reload();
				}
			});
		}

		/// <summary>
		/// Pushes the current period and source into the chart, then fills the summary labels from
		/// model.report. A null report shows "--" in #333333 and blank dates. Otherwise each value
		/// is formatted with "0" and coloured by core.color of core.checkPulse for that value.
		/// </summary>
		private void updateView()
		{
			txtDuration.Text = model.Duration;

			PulseLineChartView.Values = source;
			PulseLineChartView.setDateTimeRange(model.Begin, model.End);
			PulseLineChartView.Invalidate();

			PulseReport seasonReport = model.report;

			string nullValue = "--";
			string formatInt = "0";
			string fontBlackColor = "#333333";

			setTextView(lblAvgValue, seasonReport == null ? nullValue : AppCore.format(seasonReport.Average, formatInt), seasonReport == null ? fontBlackColor : core.color(core.checkPulse(seasonReport.Average)));
			setTextView(lblMaxValue, seasonReport == null ? nullValue : AppCore.format(seasonReport.Max, formatInt), seasonReport == null ? fontBlackColor : core.color(core.checkPulse(seasonReport.Max)));
			// The date is shown as month/day and 24-hour time, so a maximum at 14:05 on 3 February
			// becomes "02/03 14:05".
			lblMaxDate.Text = seasonReport == null ? string.Empty : seasonReport.MaxDate.ToString("MM/dd HH:mm");

			setTextView(lblMinValue, seasonReport == null ? nullValue : AppCore.format(seasonReport.Min, formatInt), seasonReport == null ? fontBlackColor : core.color(core.checkPulse(seasonReport.Min)));
			lblMinDate.Text = seasonReport == null ? string.Empty : seasonReport.MinDate.ToString("MM/dd HH:mm");

			// AddMonths wraps across the year, so a season beginning in November gives the month
			// numbers 11, 12 and 1.
			int firstMonth = model.Begin.Month;
			int secondMonth = model.Begin.AddMonths(1).Month;
			int thirdMonth = model.Begin.AddMonths(2).Month;

			lblSeasonFirstTitle.Text = firstMonth.ToString() + core.lang("MONTH");
			lblSeasonMiddleTitle.Text = secondMonth.ToString() + core.lang("MONTH");
			lblSeasonLastTitle.Text = thirdMonth.ToString() + core.lang("MONTH");

			if(seasonReport != null) {
				// Each month's summary is matched by month number. A month missing from
				// report.Monthly shows "--" in the default colour.
				PulseMonthlySummary first = seasonReport.Monthly.FirstOrDefault(m => m.Month.Equals(firstMonth));
				PulseMonthlySummary second = seasonReport.Monthly.FirstOrDefault(m => m.Month.Equals(secondMonth));
				PulseMonthlySummary third = seasonReport.Monthly.FirstOrDefault(m => m.Month.Equals(thirdMonth));

				setTextView(lblSeasonFirstValue, first == null ? nullValue : AppCore.format(first.Average, formatInt), first == null ? fontBlackColor : core.color(core.checkPulse(first.Average)));
				setTextView(lblSeasonMiddleValue, second == null ? nullValue : AppCore.format(second.Average, formatInt), second == null ? fontBlackColor : core.color(core.checkPulse(second.Average)));
				setTextView(lblSeasonLastValue, third == null ? nullValue : AppCore.format(third.Average, formatInt), third == null ? fontBlackColor : core.color(core.checkPulse(third.Average)));
			} else {
				setTextView(lblSeasonFirstValue, nullValue, fontBlackColor);
				setTextView(lblSeasonMiddleValue, nullValue, fontBlackColor);
				setTextView(lblSeasonLastValue, nullValue, fontBlackColor);
			}

			// Visibility depends only on source.Count: zero readings show rlEmpty and hide the
			// scroll view.
			rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		void setTextView(TextView text, string value, string color)
		{
			text.Text = value;
			text.SetTextColor(Color.ParseColor(color));
		}


		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Flings starting above y 125 are ignored. Otherwise a horizontal travel of more than 100
		/// pixels picks the direction. Starting at x 400 and ending at 250 gives 150, a leftward
		/// fling that calls next, and a rightward one calls previous. Shorter flings do nothing,
		/// and false is returned in every case.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if(e1.GetY() < 125) return false;

			if(e1.GetX() - e2.GetX() > 100) {
				if(model == null) return false;
				model.next();
			} else if(e1.GetX() - e2.GetX() < -100) {
				if(model == null) return false;
				model.previous();
			}
			return false;
		}

		public void OnLongPress(MotionEvent e)
		{
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public void OnShowPress(MotionEvent e)
		{
		}

		public bool OnSingleTapUp(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Feeds every event to the gesture detector. Returning true claims the touch, so the later
		/// move and up events keep arriving here.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
