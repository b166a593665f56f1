/*
 * Shows a year of pulse readings as a line chart with average, maximum and minimum figures, and
 * lets the user step between years with two buttons or a horizontal fling. OnAttach takes a
 * PulseHistoryViewModel from the host. OnCreateView binds the views, subscribes to the model's
 * DataUpdated event, switches the model to yearly mode and asks for the current year. Each update
 * is moved onto the UI thread, copied into the fragment's own source list and drawn by updateView.
 * OnDestroyView releases the views and unsubscribes.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

using Android.Support.V4.App;
using Android.Support.Design.Widget;

using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	public class PulseAnnualFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Set only when the host implements IHistoryViewModelProvider and its model is a
		/// PulseHistoryViewModel, since the 'as' cast yields null for any other type; OnCreateView
		/// uses it without a null check.
		/// </summary>
		private PulseHistoryViewModel model;
		private AppCore core;

		// View
		View view;

		// Annual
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
		/// <summary>
		/// This list lives on the fragment, not the view, so after the view is recreated it still
		/// holds the last copied readings until the next update.
		/// </summary>
		List<MeasureValue> source = new List<MeasureValue>();

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);

			if (context is IHistoryViewModelProvider)
			{
				model = (context as IHistoryViewModelProvider).model as PulseHistoryViewModel;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.pulse_annual, container, false);
			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btn_after);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btn_before);
			txtDuration = view.FindViewById<TextView>(Resource.Id.txt_duration);
			txtEmpty = view.FindViewById<TextView>(Resource.Id.txt_empty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rl_empty);

			scrollView = view.FindViewById<ScrollView>(Resource.Id.scroll_view);

			// annual
			lblAvgTitle = view.FindViewById<TextView>(Resource.Id.lbl_avg_title);
			lblAvgValue = view.FindViewById<TextView>(Resource.Id.lbl_avg_value);
			lblAvgUnit = view.FindViewById<TextView>(Resource.Id.lbl_avg_unit);

			lblMaxTitle = view.FindViewById<TextView>(Resource.Id.lbl_max_title);
			lblMaxValue = view.FindViewById<TextView>(Resource.Id.lbl_max_value);
			lblMaxDate = view.FindViewById<TextView>(Resource.Id.lbl_max_date);

			lblMinTitle = view.FindViewById<TextView>(Resource.Id.lbl_min_title);
			lblMinValue = view.FindViewById<TextView>(Resource.Id.lbl_min_value);
			lblMinDate = view.FindViewById<TextView>(Resource.Id.lbl_min_date);

			PulseLineChartView = view.FindViewById<PulseLineChartView>(Resource.Id.PulseLineChartView);

			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			btnAfter.Click += (sender, e) =>
			{
				if (model == null) return;
				model.next();
			};

			btnBefore.Click += (sender, e) =>
			{
				if (model == null) return;
				model.previous();
			};

			lblAvgTitle.Text = core.lang("AVERAGE_VALUE");
			lblAvgUnit.Text = "BPM";

			lblMaxTitle.Text = core.lang("MAX_VALUE");
			lblMinTitle.Text = core.lang("MIN_VALUE");

			// Subscribing before thisYear() means an update that call raises reaches
			// OnDataUpdated; OnDestroyView removes this handler.
			model.DataUpdated += OnDataUpdated;

			model.DurationType = Duration.Year;
			model.thisYear();
			PulseLineChartView.Duration = model.DurationType;
			// Draws at once with whatever source holds; on first creation it is empty, so the
			// empty panel shows until a "reload" update arrives.
			updateView();

			return view;
		}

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

			model.DataUpdated -= OnDataUpdated;

			base.OnDestroyView();
		}


		/// <summary>
		/// The view guard drops updates that land after OnDestroyView has set view to null. source
		/// is cleared for every update type and refilled only on "reload", so any other type,
		/// "clear" among them, redraws the empty state.
		/// </summary>
		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			this.Activity.RunOnUiThread(() =>
			{
				if (view == null) return;
				source.Clear();
				if (e.UpdateType == "reload")
				{
					// The lock on model.values is held while copying and redrawing, so other code
					// locking the same list must wait until both finish.
					lock(model.values)
					{
						source.AddRange(model.values);
						updateView();
					}

				}
				else
				{
					updateView();
				}

				// Once the cleared state is drawn, a "clear" update asks the model to load its
				// data again.
				if (e.UpdateType == "clear")
				{
					model.reload();
				}
			});
		}

		private void updateView()
		{
			txtDuration.Text = model.Duration;
			PulseLineChartView.Values = source;
			PulseLineChartView.setDateTimeRange(model.Begin, model.End);
			PulseLineChartView.Invalidate();

			PulseReport report = model.report;
			string report_null = "--";
			string format = "0";
			string normalColor = "#333333";

			// With no report, each figure shows "--" in #333333. Otherwise the value is formatted
			// with the pattern "0" and coloured by core.color for its checkPulse result.
			setTextView(lblAvgValue, report == null ? report_null : AppCore.format(report.Average, format), report == null ? normalColor : core.color(core.checkPulse(report.Average)));
			setTextView(lblMaxValue, report == null ? report_null : AppCore.format(report.Max, format), report == null ? normalColor : core.color(core.checkPulse(report.Max)));
			lblMaxDate.Text = report == null ? string.Empty : report.MaxDate.ToString("MM/dd HH:mm");

			setTextView(lblMinValue, report == null ? report_null : AppCore.format(report.Min, format), report == null ? normalColor : core.color(core.checkPulse(report.Min)));
			lblMinDate.Text = report == null ? string.Empty : report.MinDate.ToString("MM/dd HH:mm");

			// The empty panel and the scroll view swap on source.Count, not on report, so a report
			// with no readings still shows the empty panel.
			rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		private void setTextView(TextView text, string value, string color)
		{
			text.Text = value;
			text.SetTextColor(Android.Graphics.Color.ParseColor(color));
		}

		#region Implement IOnGestureListener
		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Flings that start less than 125 pixels from the top are ignored. A leftward swipe of
		/// more than 100 pixels moves to the next year; for example, start x 400 and end x 250 give
		/// a difference of 150. A rightward swipe of the same size moves to the previous year, and
		/// every path returns false.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (e1.GetY() < 125)
			{
				return false;
			}

			if (e1.GetX() - e2.GetX() > 100) // NEXT PAGE
			{
				if (model == null) return false;
				model.next();
				return false;
			}
			else if (e1.GetX() - e2.GetX() < -100) // PREVIOUS PAGE
			{
				if (model == null) return false;
				model.previous();
				return false;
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
		#endregion

		/// <summary>
		/// Returning true makes the root view consume ACTION_DOWN and keep receiving the rest of
		/// the gesture, which the detector needs to recognise a fling.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
