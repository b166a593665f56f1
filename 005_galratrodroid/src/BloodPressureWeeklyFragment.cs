/*
 * Shows one week of blood pressure readings: a line chart, average systolic and diastolic values
 * overall and for morning, noon and evening, and the highest and lowest readings with their times.
 * OnAttach takes a BPHistoryViewModel from the hosting context. OnCreateView sets that model to
 * the current week and subscribes to its DataUpdated event. Each update is posted to the UI
 * thread, copies the model's values into the local source list and redraws through updateView. The
 * next and previous buttons, and horizontal flings on the root view, move the model's range, and
 * OnDestroyView removes the subscription.
 */
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V7.App;
using Android.Preferences;
using Android.Content.PM;

using Newtonsoft.Json;

using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// Implements the touch and gesture listener interfaces so touches on the root view go to a
	/// GestureDetector that calls back into this same fragment.
	/// </summary>
	public class BloodPressureWeeklyFragment : global::Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Null when the host does not provide a BPHistoryViewModel. OnCreateView, updateView and
		/// OnDestroyView use it without a check, so the host must supply one before the view is
		/// created.
		/// </summary>
		private BPHistoryViewModel model;

		private AppCore core;

		private View view;

		private ImageButton btnAfter;
		private ImageButton btnBefore;

		private TextView txtDuration;

		private TextView lblOverallTitle;
		private TextView lblOverallSYS;
		private TextView lblOverallDIA;
		private TextView lblOverallUnit;

		private TextView lblMorningTitle;
		private TextView lblMorningSYS;
		private TextView lblMorningDIA;
		private TextView lblMorningUnit;

		private TextView lblNoonTitle;
		private TextView lblNoonSYS;
		private TextView lblNoonDIA;
		private TextView lblNoonUnit;

		private TextView lblEveningTitle;
		private TextView lblEveningSYS;
		private TextView lblEveningDIA;
		private TextView lblEveningUnit;

		private TextView txtSysMaxValue;
		private TextView txtSysMaxDate;
		private TextView txtDiaMaxValue;
		private TextView txtDiaMaxDate;

		private TextView txtSysMinValue;
		private TextView txtSysMinDate;
		private TextView txtDiaMinValue;
		private TextView txtDiaMinDate;

		private TextView txtSysText;
		private TextView txtSysMax;
		private TextView txtSysMin;
		private TextView txtDiaText;
		private TextView txtDiaMax;
		private TextView txtDiaMin;

		private TextView txtEmpty;
		private RelativeLayout rlEmpty;
		private ScrollView scrollView;

		private BPLineChartView BPLineChartView;

		private GestureDetector gestureDetector;

		/// <summary>
		/// Chart data copied from model.values on a "reload" update. It is handed to the chart as
		/// its Values, and its Count decides whether the empty message or the scroll view shows. It
		/// starts empty, so the first updateView shows the empty panel until a reload arrives.
		/// </summary>
		private List<MeasureValue> source = new List<MeasureValue>();

		public override void OnAttach (Context context)
		{
			base.OnAttach (context);
			// If the context is not an IHistoryViewModelProvider, the field keeps its previous
			// value. If the provider's model is not a BPHistoryViewModel, the as cast stores null.
			model = (context as IHistoryViewModelProvider) != null ? (context as IHistoryViewModelProvider).model as BPHistoryViewModel : model;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.blood_pressure_weekly_layout, container, false);

			btnAfter = view.FindViewById<ImageButton>(Resource.Id.next_button);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.previous_button);

			txtEmpty = view.FindViewById<TextView>(Resource.Id.txtMsgEmpty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
			scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);

			txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);

			lblOverallTitle = view.FindViewById<TextView>(Resource.Id.lblOverallTitle);
			lblOverallSYS = view.FindViewById<TextView>(Resource.Id.lblOverallSYS);
			lblOverallDIA = view.FindViewById<TextView>(Resource.Id.lblOverallDIA);
			lblOverallUnit = view.FindViewById<TextView>(Resource.Id.lblOverallUnit);

			lblMorningTitle = view.FindViewById<TextView>(Resource.Id.lblMorningTitle);
			lblMorningSYS = view.FindViewById<TextView>(Resource.Id.lblMorningSYS);
			lblMorningDIA = view.FindViewById<TextView>(Resource.Id.lblMorningDIA);
			lblMorningUnit = view.FindViewById<TextView>(Resource.Id.lblMorningUnit);

			lblNoonTitle = view.FindViewById<TextView>(Resource.Id.lblNoonTitle);
			lblNoonSYS = view.FindViewById<TextView>(Resource.Id.lblNoonSYS);
			lblNoonDIA = view.FindViewById<TextView>(Resource.Id.lblNoonDIA);
			lblNoonUnit = view.FindViewById<TextView>(Resource.Id.lblNoonUnit);

			lblEveningTitle = view.FindViewById<TextView>(Resource.Id.lblEveningTitle);
			lblEveningSYS = view.FindViewById<TextView>(Resource.Id.lblEveningSYS);
			lblEveningDIA = view.FindViewById<TextView>(Resource.Id.lblEveningDIA);
			lblEveningUnit = view.FindViewById<TextView>(Resource.Id.lblEveningUnit);

			txtSysMaxValue = view.FindViewById<TextView>(Resource.Id.txtSysMaxValue);
			txtSysMaxDate = view.FindViewById<TextView>(Resource.Id.txtSysMaxDate);
			txtSysMinValue = view.FindViewById<TextView>(Resource.Id.txtSysMinValue);
			txtSysMinDate = view.FindViewById<TextView>(Resource.Id.txtSysMinDate);
			txtDiaMaxValue = view.FindViewById<TextView>(Resource.Id.txtDiaMaxValue);
			txtDiaMaxDate = view.FindViewById<TextView>(Resource.Id.txtDiaMaxDate);
			txtDiaMinValue = view.FindViewById<TextView>(Resource.Id.txtDiaMinValue);
			txtDiaMinDate = view.FindViewById<TextView>(Resource.Id.txtDiaMinDate);

			txtSysText = view.FindViewById<TextView>(Resource.Id.txt_sys_text);
			txtSysMax = view.FindViewById<TextView>(Resource.Id.txtSysMax);
			txtSysMin = view.FindViewById<TextView>(Resource.Id.txtSysMin);
			txtDiaText = view.FindViewById<TextView>(Resource.Id.txt_dia_text);
			txtDiaMax = view.FindViewById<TextView>(Resource.Id.txtDiaMax);
			txtDiaMin = view.FindViewById<TextView>(Resource.Id.txtDiaMin);

			BPLineChartView = view.FindViewById<BPLineChartView>(Resource.Id.daily_chart);

			// Touches on the root view reach OnTouch, which forwards them to this detector.
			// OnTouch returns true, so the view keeps getting the rest of each gesture and the
			// detector can recognise flings.
			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			// Both buttons only shift the model's range. The new data comes back through
			// DataUpdated, not through these handlers.
			btnAfter.Click += delegate
			{
				if(model == null) return;

				model.next();
			};
			btnBefore.Click += delegate
			{
				if(model == null) return;

				model.previous();
			};

			lblOverallTitle.Text = core.lang("AVERAGE_VALUE");
			lblOverallUnit.Text = "mmHg";
			lblMorningTitle.Text = core.lang("MORNING");
			lblMorningUnit.Text = "mmHg";
			lblNoonTitle.Text = core.lang("NOON");
			lblNoonUnit.Text = "mmHg";
			lblEveningTitle.Text = core.lang("EVENING");
			lblEveningUnit.Text = "mmHg";

			txtSysText.Text = core.lang("SysText");
			txtSysMax.Text = core.lang("MAX");
			txtSysMin.Text = core.lang("MIN");
			txtDiaText.Text = core.lang("DiaText");
			txtDiaMax.Text = core.lang("MAX");
			txtDiaMin.Text = core.lang("MIN");

			// Subscribed before thisWeek is called, so any update raised by that call reaches
			// OnDataUpdated.
			model.DataUpdated += OnDataUpdated;

			model.DurationType = Duration.Week;
			model.thisWeek();
			// The chart gets the duration and range directly here, and updateView sets the range
			// again on every redraw.
			BPLineChartView.Duration = model.DurationType;
			BPLineChartView.setDateTimeRange(model.Begin, model.End);

			updateView();

			return view;
		}

		public override void OnDestroyView() {
			// Nulling view here is what OnDataUpdated checks, so updates that arrive after the
			// view is gone are dropped.
			btnAfter.Dispose(); btnAfter = null;
			btnBefore.Dispose(); btnBefore = null;

			txtDuration.Dispose(); txtDuration = null;

			txtSysMaxValue.Dispose(); txtSysMaxValue = null;
			txtSysMaxDate.Dispose(); txtSysMaxDate = null;
			txtSysMinValue.Dispose(); txtSysMinValue = null;
			txtSysMinDate.Dispose(); txtSysMinDate = null;
			txtDiaMaxValue.Dispose(); txtDiaMaxValue = null;
			txtDiaMaxDate.Dispose(); txtDiaMaxDate = null;
			txtDiaMinValue.Dispose(); txtDiaMinValue = null;
			txtDiaMinDate.Dispose(); txtDiaMinDate = null;

			view.Dispose(); view = null;

			// Unsubscribing stops the model from calling into this fragment once its views are
			// disposed.
			model.DataUpdated -= OnDataUpdated;
			base.OnDestroyView();
		}


		private void OnDataUpdated(object sender, DataUpdatedEventArgs e) {
			// The handler touches views, so all of its work is posted to the UI thread.
			Activity.RunOnUiThread(delegate {
				if (view == null) return;
				// The source is cleared on every update and refilled only for "reload". Any other
				// update type leaves the chart empty and shows the empty message.
				source.Clear();
				if(e.UpdateType == "reload")
				{
					// The copy and redraw run under a lock on model.values, so code that locks the
					// same list cannot change it in the middle.
					lock(model.values) {
						source.AddRange(model.values);
						updateView();
					}
				} else {
					updateView();
				}

				// On "clear", the emptied view is drawn first, then the model is asked to reload.
				if(e.UpdateType == "clear") {
					model.reload();
				}
			});
		}

		private void updateView() {
			// Redraws everything from the model's current state: the duration text, the range, the
			// report, and the source list for the chart.
			txtDuration.Text = model.Duration;

			BPLineChartView.Values = source;
			BPLineChartView.setDateTimeRange(model.Begin, model.End);
			BPLineChartView.Invalidate();

			// If the report is null, the averages show "--" and the extremes show the NOT_MEASURED
			// text, all in dark grey, with blank dates. Otherwise each value is formatted with the
			// "0" pattern and coloured by the category that checkBPSYS or checkBPDIA gives it.
			BloodPressureReport report = model.report;

			var empty = "--";
			var number = "0";
			var color = "#333333";

			setTextView(lblOverallSYS, report == null ? empty : AppCore.format(report.Overall.AverageSYS, number), report == null ? color : core.color(core.checkBPSYS(report.Overall.AverageSYS)));
			setTextView(lblOverallDIA, report == null ? empty : AppCore.format(report.Overall.AverageDIA, number), report == null ? color : core.color(core.checkBPDIA(report.Overall.AverageDIA)));

			setTextView(lblMorningSYS, report == null ? empty : AppCore.format(report.Morning.AverageSYS, number), report == null ? color : core.color(core.checkBPSYS(report.Morning.AverageSYS)));
			setTextView(lblMorningDIA, report == null ? empty : AppCore.format(report.Morning.AverageDIA, number), report == null ? color : core.color(core.checkBPDIA(report.Morning.AverageDIA)));

			setTextView(lblNoonSYS, report == null ? empty : AppCore.format(report.Noon.AverageSYS, number), report == null ? color : core.color(core.checkBPSYS(report.Noon.AverageSYS)));
			setTextView(lblNoonDIA, report == null ? empty : AppCore.format(report.Noon.AverageDIA, number), report == null ? color : core.color(core.checkBPDIA(report.Noon.AverageDIA)));

			setTextView(lblEveningSYS, report == null ? empty : AppCore.format(report.Evening.AverageSYS, number), report == null ? color : core.color(core.checkBPSYS(report.Evening.AverageSYS)));
			setTextView(lblEveningDIA, report == null ? empty : AppCore.format(report.Evening.AverageDIA, number), report == null ? color : core.color(core.checkBPDIA(report.Evening.AverageDIA)));

			setTextView(txtSysMaxValue, report == null ? core.lang("NOT_MEASURED") : AppCore.format(report.Overall.MaxSYS, number), report == null ? color : core.color(core.checkBPSYS(report.Overall.MaxSYS)));
			// Times show as two-digit month/day and 24-hour hour:minute.
			txtSysMaxDate.Text = report == null ? string.Empty : report.Overall.MaxSYSDate.ToString("MM/dd HH:mm");
			setTextView(txtSysMinValue, report == null ? core.lang("NOT_MEASURED") : AppCore.format(report.Overall.MinSYS, number), report == null ? color : core.color(core.checkBPSYS(report.Overall.MinSYS)));
			txtSysMinDate.Text = report == null ? string.Empty : report.Overall.MinSYSDate.ToString("MM/dd HH:mm");
			setTextView(txtDiaMaxValue, report == null ? core.lang("NOT_MEASURED") : AppCore.format(report.Overall.MaxDIA, number), report == null ? color : core.color(core.checkBPDIA(report.Overall.MaxDIA)));
			txtDiaMaxDate.Text = report == null ? string.Empty : report.Overall.MaxDIADate.ToString("MM/dd HH:mm");
			setTextView(txtDiaMinValue, report == null ? core.lang("NOT_MEASURED") : AppCore.format(report.Overall.MinDIA, number), report == null ? color : core.color(core.checkBPDIA(report.Overall.MinDIA)));
			txtDiaMinDate.Text = report == null ? string.Empty : report.Overall.MinDIADate.ToString("MM/dd HH:mm");

			// The empty state depends on the source count, not on the report. A report with no
			// copied values still hides the scroll view.
			rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
			scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
		}

		/// <summary>
		/// The colour string goes to Color.ParseColor, so it must be a form that method accepts,
		/// such as "#RRGGBB". An unrecognised string throws.
		/// </summary>
		private void setTextView(TextView text, string value, string color) {
			text.Text = value;
			text.SetTextColor(Android.Graphics.Color.ParseColor(color));
		}

		/// <summary>
		/// The return value is not used, because OnTouch ignores what the detector returns.
		/// </summary>
		public bool OnDown (MotionEvent e)
		{
			return false;
		}

		public bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Flings that start within 125 pixels of the top are ignored.
			if(e1.GetY() < 125)
				return false;
			// Only horizontal travel counts. For example, a start X of 400 and an end X of 250
			// gives 150, which is over 100, so a right-to-left swipe calls next. A left-to-right
			// swipe of more than 100 pixels calls previous, and a shorter one does nothing. Every
			// path returns false.
			if (e1.GetX () - e2.GetX () > 100)
			{
				if(model == null) return false;

				model.next();

			}
			else if (e1.GetX () - e2.GetX () < -100)
			{
				if(model == null) return false;

				model.previous ();
			}

			return false;
		}

		public void OnLongPress (MotionEvent e)
		{
		}

		public bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public void OnShowPress (MotionEvent e)
		{
		}

		public bool OnSingleTapUp (MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Every event on the root view is consumed here and passed to the detector, whatever the
		/// detector returns.
		/// </summary>
		public bool OnTouch (View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent (e);
			return true;
		}
	}
}
