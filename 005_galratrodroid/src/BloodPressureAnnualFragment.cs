/*
 * Shows a yearly blood-pressure summary: a line chart of readings, SYS/DIA averages for overall,
 * morning, noon and evening, and the count and share of readings in each condition band. The view
 * model comes from the host activity in OnAttach and is switched to whole-year mode when the view
 * is created. Updates arrive through the model's DataUpdated event and are marshalled to the UI
 * thread, where a reload copies the model's values into a local snapshot before every label and
 * the chart are redrawn. Previous and next buttons and horizontal flings both move the model to
 * another year.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using System.Collections.Generic;

namespace galratro.droid
{
	/// <summary>
	/// Acts as its own touch listener and gesture listener, so touches on the root view go through
	/// one GestureDetector back into this class's fling handler.
	/// </summary>
	public class BloodPressureAnnualFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Stays null when the host does not implement IHistoryViewModelProvider or its model is
		/// not a BPHistoryViewModel, which is why the button and fling handlers check it.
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
		private TextView txtNormal;
		private TextView txtLight;
		private TextView txtMiddle;
		private TextView txtHeavy;
		private TextView lblNormal;
		private TextView lblLight;
		private TextView lblMiddle;
		private TextView lblHeavy;
		private TextView txtMonthlySummaryHeader;
		private TextView txtNormalPercent;
		private TextView txtLightPercent;
		private TextView txtMiddlePercent;
		private TextView txtHeavyPercent;
		private TextView txtNormalTimes;
		private TextView txtLightTimes;
		private TextView txtMiddleTimes;
		private TextView txtHeavyTimes;
		private TextView txtEmpty;
		private ScrollView scrollView;
		private RelativeLayout rlEmpty;

		/// <summary>
		/// Draws the readings in source over the begin–end range taken from the model on each
		/// redraw.
		/// </summary>
		private BPLineChartView BPLineChartView;
		private GestureDetector gestureDetector;

		/// <summary>
		/// Private snapshot of the model's readings, rebuilt only on a "reload" update; the chart
		/// and the percentages read this list rather than the live model collection.
		/// </summary>
		List<MeasureValue> source = new List<MeasureValue>();

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// Only hosts that expose a shared history model are used, so sibling fragments under
			// the same activity can share one model.
			if (context is IHistoryViewModelProvider)
			{
				model = ((IHistoryViewModelProvider)context).model as BPHistoryViewModel;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.blood_pressure_annual_view, container, false);

			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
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

			lblNormal = view.FindViewById<TextView>(Resource.Id.lblNormal);
			lblLight = view.FindViewById<TextView>(Resource.Id.lblLight);
			lblMiddle = view.FindViewById<TextView>(Resource.Id.lblMiddle);
			lblHeavy = view.FindViewById<TextView>(Resource.Id.lblHeavy);

			txtNormal = view.FindViewById<TextView>(Resource.Id.txtNormal);
			txtMonthlySummaryHeader = view.FindViewById<TextView>(Resource.Id.txtMonthlySummaryHeader);
			txtNormalPercent = view.FindViewById<TextView>(Resource.Id.txtNormalPercent);
			txtLightPercent = view.FindViewById<TextView>(Resource.Id.txtLightPercent);
			txtMiddlePercent = view.FindViewById<TextView>(Resource.Id.txtMiddlePercent);
			txtHeavyPercent = view.FindViewById<TextView>(Resource.Id.txtHeavyPercent);
			txtLight = view.FindViewById<TextView>(Resource.Id.txtLight);
			txtMiddle = view.FindViewById<TextView>(Resource.Id.txtMiddle);
			txtHeavy = view.FindViewById<TextView>(Resource.Id.txtHeavy);
			txtNormalTimes = view.FindViewById<TextView>(Resource.Id.txtNormalTimes);
			txtLightTimes = view.FindViewById<TextView>(Resource.Id.txtLightTimes);
			txtMiddleTimes = view.FindViewById<TextView>(Resource.Id.txtMiddleTimes);
			txtHeavyTimes = view.FindViewById<TextView>(Resource.Id.txtHeavyTimes);

			BPLineChartView = view.FindViewById<BPLineChartView>(Resource.Id.BPLineChartView);
			txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
			scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);

			// The root view consumes its touches and hands them to the detector created next,
			// which calls OnFling when a swipe is detected.
			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

            // Each button only asks the model to move; the labels change later, when the model
            // raises DataUpdated.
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

			lblOverallTitle.Text = core.lang("AVERAGE_VALUE");
			// Titles are localized through core.lang, while the unit text is a fixed string.
			lblOverallUnit.Text = "mmHg";

			lblMorningTitle.Text = core.lang("MORNING");
			lblMorningUnit.Text = "mmHg";

			lblNoonTitle.Text = core.lang("NOON");
			lblNoonUnit.Text = "mmHg";

			lblEveningTitle.Text = core.lang("EVENING");
			lblEveningUnit.Text = "mmHg";

			lblNormal.Text = core.lang("BLOOD_PRESSURE_NORMAL");
			lblLight.Text = core.lang("BLOOD_PRESSURE_LIGHT");
			lblMiddle.Text = core.lang("BLOOD_PRESSURE_MIDDLE");
			lblHeavy.Text = core.lang("BLOOD_PRESSURE_HEAVY");

			txtMonthlySummaryHeader.Text = core.lang("ANNUAL_TITLE");

			// The percent signs get the same band colors as the numbers beside them and are set
			// once here, since updateView never changes them.
			setTextView(txtNormalPercent, "%", core.color(BloodPressureCondition.Normal));
			setTextView(txtLightPercent, "%", core.color(BloodPressureCondition.Light));
			setTextView(txtMiddlePercent, "%", core.color(BloodPressureCondition.Middle));
			setTextView(txtHeavyPercent, "%", core.color(BloodPressureCondition.Heavy));

			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");

			// The handler is attached before the year is selected, so an update raised by thisYear
			// still reaches OnDataUpdated.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Year;
			model.thisYear();
			BPLineChartView.Duration = model.DurationType;

			// Runs with an empty snapshot, so the empty-state panel shows until the first reload
			// fills source.
			updateView();

			return view;
		}

		/// <summary>
		/// Disposes the cached widgets and detaches from the model, which can outlive this view.
		/// </summary>
		public override void OnDestroyView()
		{
			btnAfter.Dispose();
			btnAfter = null;
			btnBefore.Dispose();
			btnBefore = null;
			txtDuration.Dispose();
			txtDuration = null;

			txtNormal.Dispose();
			txtNormal = null;
			txtLight.Dispose();
			txtLight = null;
			txtMiddle.Dispose();
			txtMiddle = null;
			txtHeavy.Dispose();
			txtHeavy = null;
			txtNormalTimes.Dispose();
			txtNormalTimes = null;
			txtLightTimes.Dispose();
			txtLightTimes = null;
			txtMiddleTimes.Dispose();
			txtMiddleTimes = null;
			txtHeavyTimes.Dispose();
			txtHeavyTimes = null;

			view.Dispose();
			// Setting view to null is what OnDataUpdated checks to skip updates that arrive after
			// teardown.
			view = null;

			model.DataUpdated -= OnDataUpdated;
			base.OnDestroyView();
		}

		void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			// DataUpdated can be raised off the UI thread, so all widget work is posted to it.
			Activity.RunOnUiThread(() =>
				{
					// The view may already be torn down when this callback runs.
					if (view == null) return;

					// Clearing first means any update other than "reload" redraws with no
					// readings, showing the empty panel.
					source.Clear();

					if (e.UpdateType=="reload")
					{
						// The copy and redraw happen under a lock on model.values, so other code
						// that locks the same list cannot change it while it is being read.
						lock (model.values)
						{
							source.AddRange(model.values);
							updateView();
						}
					}
					else
					{
						updateView();
					}

					// After the emptied view is drawn for a "clear" update, a reload is requested;
					// its own DataUpdated later refills the snapshot.
					if(e.UpdateType=="clear")
					{
						model.reload();
					}
				});
		}

		/// <summary>
		/// Share of total as a percentage: freq 3 of total 12 gives 3 × (1/12) × 100 = 25.
		/// </summary>
		double pcnt(double freq, double total)
		{
			return freq * (1 / total) * 100;
		}

		void updateView()
		{
			txtDuration.Text = model.Duration;

			BPLineChartView.Values = source;
			BPLineChartView.setDateTimeRange(model.Begin, model.End);
			BPLineChartView.Invalidate();

			BloodPressureReport r = model.report;

			// Format patterns: "{0:0}" rounds to a whole number, so 33.33 shows as "33", and the
			// count pattern appends the localized word for times.
			var i = "{0:0} " + core.lang("TIMES");
			var s = "{0:0}";

			// k is shown when no report exists, n is the format passed to AppCore.format for the
			// averages, and lblColor is the neutral color for missing values.
			var n = "0";
			var k = "--";
			var lblColor = "#333333";

			// Each average gets its own color by classifying it separately with checkBPSYS or
			// checkBPDIA, so SYS and DIA in one row may differ in color.
			setTextView(lblOverallSYS, r == null ? k : AppCore.format(r.Overall.AverageSYS, n), r == null ? lblColor : core.color(core.checkBPSYS(r.Overall.AverageSYS)));
			setTextView(lblOverallDIA, r == null ? k : AppCore.format(r.Overall.AverageDIA, n), r == null ? lblColor : core.color(core.checkBPDIA(r.Overall.AverageDIA)));

			setTextView(lblMorningSYS, r == null ? k : AppCore.format(r.Morning.AverageSYS, n), r == null ? lblColor : core.color(core.checkBPSYS(r.Morning.AverageSYS)));
			setTextView(lblMorningDIA, r == null ? k : AppCore.format(r.Morning.AverageDIA, n), r == null ? lblColor : core.color(core.checkBPDIA(r.Morning.AverageDIA)));

			setTextView(lblNoonSYS, r == null ? k : AppCore.format(r.Noon.AverageSYS, n), r == null ? lblColor : core.color(core.checkBPSYS(r.Noon.AverageSYS)));
			setTextView(lblNoonDIA, r == null ? k : AppCore.format(r.Noon.AverageDIA, n), r == null ? lblColor : core.color(core.checkBPDIA(r.Noon.AverageDIA)));

			setTextView(lblEveningSYS, r == null ? k : AppCore.format(r.Evening.AverageSYS, n), r == null ? lblColor : core.color(core.checkBPSYS(r.Evening.AverageSYS)));
			setTextView(lblEveningDIA, r == null ? k : AppCore.format(r.Evening.AverageDIA, n), r == null ? lblColor : core.color(core.checkBPDIA(r.Evening.AverageDIA)));

			// Percentages divide each band count by the number of readings in the snapshot, not by
			// a total taken from the report.
			int sourceCount = source.Count;

			setTextView(txtNormal, string.Format(s, r == null ? 0 : pcnt(r.FrequentOfNormal, sourceCount)), core.color(BloodPressureCondition.Normal));
			setTextView(txtLight, string.Format(s, r == null ? 0 : pcnt(r.FrequentOfLight, sourceCount)), core.color(BloodPressureCondition.Light));
			setTextView(txtMiddle, string.Format(s, r == null ? 0 : pcnt(r.FrequentOfMiddle, sourceCount)), core.color(BloodPressureCondition.Middle));
			setTextView(txtHeavy, string.Format(s, r == null ? 0 : pcnt(r.FrequentOfHeavy, sourceCount)), core.color(BloodPressureCondition.Heavy));
			txtNormalTimes.Text = string.Format(i, r == null ? 0 : r.FrequentOfNormal);
			txtLightTimes.Text = string.Format(i, r == null ? 0 : r.FrequentOfLight);
			txtMiddleTimes.Text = string.Format(i, r == null ? 0 : r.FrequentOfMiddle);
			txtHeavyTimes.Text = string.Format(i, r == null ? 0 : r.FrequentOfHeavy);

			// Exactly one of the empty panel and the scrolling content is visible, chosen by
			// whether the snapshot has any readings.
			rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

		}

		/// <summary>
		/// The color string must be in a form Android's Color.ParseColor accepts, such as
		/// "#333333", or parsing throws.
		/// </summary>
		void setTextView(TextView text, string value, string color)
		{
			text.Text = value;
			text.SetTextColor(Android.Graphics.Color.ParseColor(color));
		}

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Only the start and end X positions are used; the velocities are ignored.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			const int SWIPE_DISTANCE = 100;
			const int GESTURE_EXCLUDE_HEIGHT = 125;

			// Flings that start within 125 pixels of the top of the view are ignored, leaving that
			// strip to the header controls.
			if (e1.GetY() < GESTURE_EXCLUDE_HEIGHT)
			{
				return false;
			}

			// A leftward swipe of more than 100 pixels, e.g. X 400 to 250 (difference 150), moves
			// to the next year; a rightward one of the same size moves to the previous year.
			if (e1.GetX() - e2.GetX() > SWIPE_DISTANCE)
			{
                if (model == null) return false;
                model.next();
			}
			else if (e1.GetX() - e2.GetX() < -SWIPE_DISTANCE)
			{
                if (model == null) return false;
                model.previous();
			}

			// Returns false even after moving the model.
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
		/// Every touch is fed to the detector and reported as consumed by returning true.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
