/*
 * Shows one week of pulse readings as a line chart plus an average, a maximum and a minimum with
 * their times. The host supplies a PulseHistoryViewModel in OnAttach. OnCreateView subscribes to
 * DataUpdated, switches the model to Duration.Week and renders, and OnDestroyView disposes the
 * widgets and unsubscribes. Each DataUpdated event is handled on the UI thread, copying
 * model.values into source on a "reload" before redrawing. The buttons and horizontal flings call
 * next or previous on the model.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Android.Views;
using Android.Widget;
using Java.Interop;

using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	public class PulseWeeklyFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Readings shown by the chart, refilled only on a "reload" update and emptied on all
		/// others.
		/// </summary>
		List<MeasureValue> source = new List<MeasureValue>();

		PulseHistoryViewModel model;
		AppCore core;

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

		TextView txtEmpty;
        ScrollView scrollView;
        RelativeLayout rlEmpty;

		PulseLineChartView PulseLineChartView;

        GestureDetector gestureDetector;

        public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// Without a provider host, or with a model of another type, model stays null and the
			// button and fling handlers do nothing.
			if (context is IHistoryViewModelProvider)
			{
				this.model = (context as IHistoryViewModelProvider).model as PulseHistoryViewModel;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;
			view = inflater.Inflate(Resource.Layout.pulse_weekly, container, false);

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

            PulseLineChartView = view.FindViewById<PulseLineChartView>(Resource.Id.PulseLineChartView);

            // The root view claims every touch in OnTouch, so gestureDetector sees whole gestures,
            // including the down event a fling starts from.
            view.SetOnTouchListener(this);

            gestureDetector = new GestureDetector(this);

            lblAvgTitle.Text = core.lang("AVERAGE_VALUE");
			lblAvgUnit.Text = "BPM";

			lblMaxTitle.Text = core.lang("MAX_VALUE");

			lblMinTitle.Text = core.lang("MIN_VALUE");

			btnAfter.Click += (sender, e) =>
			{
				if(model == null) return;
				model.next();
			};

			btnBefore.Click += (sender, e) =>
			{
				if(model == null) return;
				model.previous();
			};

			// Subscribed before thisWeek is called, so an update raised during it is handled.
			model.DataUpdated += OnDataUpdated;

			model.DurationType = Duration.Week;
			model.thisWeek();

			// The chart's Duration is copied after DurationType is set, so both describe a week.
			PulseLineChartView.Duration = model.DurationType;
			updateView();

			return view;
		}

		/// <summary>
		/// Fields are nulled after disposal, and the null view stops queued update actions from
		/// touching disposed widgets.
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

			PulseLineChartView.Dispose();
			PulseLineChartView = null;

			core = null;

			// Removes the handler so updates no longer reach this fragment once its view is gone.
			model.DataUpdated -= OnDataUpdated;

			base.OnDestroyView();
		}

		/// <summary>
		/// A "reload" copies model.values into source under a lock on that list and redraws. Any
		/// other type redraws with source emptied, and "clear" then asks the model to reload.
		/// </summary>
		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				// The view may have been destroyed before this queued action runs.
				if(view == null) return;
				source.Clear();
				if(e.UpdateType == "reload")
				{
					lock(model.values)
					{
						source.AddRange(model.values);
						updateView();
					}
				}
				else updateView();

				if(e.UpdateType == "clear")
				{
					model.reload();
				}
			});
		}

		/// <summary>
		/// A null report leaves "--" in #333333 for each value and empty dates. Otherwise values
		/// use format "0" with a colour from core.checkPulse, and dates use "MM/dd HH:mm", such as
		/// "02/03 14:05".
		/// </summary>
		private void updateView()
		{
			txtDuration.Text = model.Duration;

			PulseLineChartView.Values = source;
			PulseLineChartView.setDateTimeRange(model.Begin, model.End);
			PulseLineChartView.Invalidate();

			PulseReport weekReport = model.report;

			string nullValue = "--";
			string formatInt = "0";
			string fontBlackColor = "#333333";

			setTextView(lblAvgValue, weekReport == null ? nullValue : AppCore.format(weekReport.Average, formatInt), weekReport == null ? fontBlackColor : core.color(core.checkPulse(weekReport.Average)));
			setTextView(lblMaxValue, weekReport == null ? nullValue : AppCore.format(weekReport.Max, formatInt), weekReport == null ? fontBlackColor : core.color(core.checkPulse(weekReport.Max)));
			lblMaxDate.Text = weekReport == null ? string.Empty : weekReport.MaxDate.ToString("MM/dd HH:mm");

			setTextView(lblMinValue, weekReport == null ? nullValue : AppCore.format(weekReport.Min, formatInt), weekReport == null ? fontBlackColor : core.color(core.checkPulse(weekReport.Min)));
			lblMinDate.Text = weekReport == null ? string.Empty : weekReport.MinDate.ToString("MM/dd HH:mm");

			// Only source.Count decides between the empty panel and the scroll view.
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
		/// Ignores flings that begin above y 125. A horizontal travel of more than 100 pixels
		/// selects the move: from x 150 to x 320 gives -170, a rightward fling that calls previous.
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
		/// Always returns true, so the detector keeps receiving the rest of each gesture.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
