/*
 * Shows one week of step history from a StepHistoryViewModel shared with the host. OnCreateView
 * binds the layout, subscribes to the model's DataUpdated event and switches the model to the
 * current week. Each update is posted to the UI thread, copied into source on a reload, and drawn
 * by updateView. The chart gets the entries unchanged, and the labels show average steps, total
 * steps, average calories and total distance from model.report. The buttons and horizontal flings
 * move the week, and OnDestroyView disposes the views and unsubscribes.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Takes raw touches on its root view and passes them to a GestureDetector, for which it also
	/// supplies the callbacks; only OnFling acts on them.
	/// </summary>
	public class StepWeeklyFragment : Fragment
        , Android.Views.View.IOnTouchListener
        , Android.Views.GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Stays null unless the context is an IHistoryViewModelProvider whose model is a
		/// StepHistoryViewModel.
		/// </summary>
		private StepHistoryViewModel model;
		private AppCore core;

		private View view;
		private ImageButton btnAfter, btnBefore;
		private TextView txtDuration;

		private TextView lblStepAvgTitle;
		private TextView lblStepAvgValue;
		private TextView lblStepAvgUnit;
		private TextView lblCaloriesAvgTitle;
		private TextView lblCaloriesAvgValue;
		private TextView lblCaloriesAvgUnit;
		private TextView lblStepTotalTitle;
		private TextView lblStepTotalValue;
		private TextView lblStepTotalUnit;
		private TextView lblDistanceTotalTitle;
		private TextView lblDistanceTotalValue;
		private TextView lblDistanceTotalUnit;

		private TextView txtEmpty;
		private ScrollView scrollView;
		private RelativeLayout rlEmpty;

		/// <summary>
		/// Copy of model.values taken on a reload and cleared on every update, so the chart never
		/// holds the model's own list.
		/// </summary>
		private List<MeasureValue> source = new List<MeasureValue>();
		private StepBarChartView StepBarChartView;
		private GestureDetector gestureDetector;

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);
			if (context is IHistoryViewModelProvider)
				model = (context as IHistoryViewModelProvider).model as StepHistoryViewModel;
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Relies on OnAttach having set model, which is used below without a null check.
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.StepWeeklyFragment, container, false);
			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btn_next);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btn_previous);
			txtDuration = view.FindViewById<TextView>(Resource.Id.txt_duration);

			txtEmpty = view.FindViewById<TextView>(Resource.Id.txt_empty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rl_empty);
			scrollView = view.FindViewById<ScrollView>(Resource.Id.scroll_view);

			lblStepAvgTitle = view.FindViewById<TextView>(Resource.Id.lbl_step_average_title);
			lblStepAvgValue = view.FindViewById<TextView>(Resource.Id.lbl_step_average_value);
			lblStepAvgUnit = view.FindViewById<TextView>(Resource.Id.lbl_step_average_unit);
			lblCaloriesAvgTitle = view.FindViewById<TextView>(Resource.Id.lbl_calories_average_title);
			lblCaloriesAvgValue = view.FindViewById<TextView>(Resource.Id.lbl_calories_average_value);
			lblCaloriesAvgUnit = view.FindViewById<TextView>(Resource.Id.lbl_calories_average_unit);
			lblStepTotalTitle = view.FindViewById<TextView>(Resource.Id.lbl_step_total_title);
			lblStepTotalValue = view.FindViewById<TextView>(Resource.Id.lbl_step_total_value);
			lblStepTotalUnit = view.FindViewById<TextView>(Resource.Id.lbl_step_total_unit);
			lblDistanceTotalTitle = view.FindViewById<TextView>(Resource.Id.lbl_distance_total_title);
			lblDistanceTotalValue = view.FindViewById<TextView>(Resource.Id.lbl_distance_total_value);
			lblDistanceTotalUnit = view.FindViewById<TextView>(Resource.Id.lbl_distance_total_unit);

			StepBarChartView = view.FindViewById<StepBarChartView>(Resource.Id.step_bar);

			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			lblStepAvgTitle.Text = core.lang("STEP_AVERAGE");
			lblStepAvgUnit.Text = core.lang("STEP_AVERAGE_UNIT");
			lblCaloriesAvgTitle.Text = core.lang("CALORIE_AVERAGE");
			lblCaloriesAvgUnit.Text = core.lang("CALORIE_UNIT");
			lblStepTotalTitle.Text = core.lang("TOTAL_STEP");
			// The total steps unit is a fixed literal, while the other units come from core.lang.
			lblStepTotalUnit.Text = "步";
			lblDistanceTotalTitle.Text = core.lang("TOTAL_DISTANCE");
			lblDistanceTotalUnit.Text = core.lang("DISTANCE_UNIT");

			// The handler only moves the model's week; any redraw comes through DataUpdated.
			btnAfter.Click += delegate {
				if (model == null)
					return;
				model.next();
			};

			btnBefore.Click += delegate {
				if (model == null)
					return;
				model.previous();
			};

			// Subscribing before DurationType and thisWeek lets any DataUpdated raised by those
			// calls reach this fragment.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Week;
			model.thisWeek();

			// The chart's owner, weekly duration and Begin to End range are set before values, so
			// the axis is right on the first draw.
			StepBarChartView.Owner = model.Owner;
			StepBarChartView.Duration = model.DurationType;
			StepBarChartView.setDateTimeRange(model.Begin, model.End);

			updateView();
			return view;
		}

		public override void OnDestroyView()
		{
			// Disposing each wrapper and nulling view makes OnDataUpdated return early for updates
			// still queued on the UI thread.
			view.Dispose();
			view = null;
			btnAfter.Dispose();
			btnAfter = null;
			btnBefore.Dispose();
			btnBefore = null;
			txtDuration.Dispose();
			txtDuration = null;

			lblStepAvgTitle.Dispose();
			lblStepAvgTitle = null;
			lblStepAvgValue.Dispose();
			lblStepAvgValue = null;
			lblStepAvgUnit.Dispose();
			lblStepAvgUnit = null;
			lblCaloriesAvgTitle.Dispose();
			lblCaloriesAvgTitle = null;
			lblCaloriesAvgValue.Dispose();
			lblCaloriesAvgValue = null;
			lblCaloriesAvgUnit.Dispose();
			lblCaloriesAvgValue = null;
			lblStepTotalTitle.Dispose();
			lblStepTotalTitle = null;
			lblStepTotalValue.Dispose();
			lblStepTotalValue = null;
			lblStepTotalUnit.Dispose();
			lblStepTotalUnit = null;
			lblDistanceTotalTitle.Dispose();
			lblDistanceTotalTitle = null;
			lblDistanceTotalValue.Dispose();
			lblDistanceTotalValue = null;
			lblDistanceTotalUnit.Dispose();
			lblDistanceTotalUnit = null;

			// Without this, the host's model would keep calling into this fragment after its views
			// are gone.
			model.DataUpdated -= OnDataUpdated;
			base.OnDestroyView();
		}

		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			// Every update is posted to the UI thread, since the event's thread is not guaranteed
			// and views may only change there.
			Activity.RunOnUiThread(() =>
			{
				if (view == null) return;
				// Only a reload refills source, copying model.values under a lock on that list;
				// any other update type redraws empty. After a clear, the model is then told to
				// reload.
				source.Clear();
				if (e.UpdateType == "reload")
				{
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
				if (e.UpdateType == "clear")
					model.reload();
			});
		}

		private void updateView()
		{
			txtDuration.Text = model.Duration;
			// Unlike the yearly screen, the entries go to the chart as they are, with no grouping.
			StepBarChartView.Values = source;
			StepBarChartView.setDateTimeRange(model.Begin, model.End);
			StepBarChartView.Invalidate();

			// A null report makes each value label read none, and the step labels use unableColor.
			var report = model.report;
			var none = "--";
			// N0 prints no decimal places and N2 prints two; only the distance uses two.
			var oneDecplace = "N0";
			var zeroDecplace = "N0";
			var twoDecplace = "N2";

			var unableColor = "#333333";
			// core.checkStep rates the count for model.Owner, and core.color turns the rating into
			// a color string. The total is rated with the same call as the average.
			setTextView(lblStepAvgValue, report == null ? none : AppCore.format(report.AverageStep, oneDecplace), report == null ? unableColor : core.color(core.checkStep(report.AverageStep, model.Owner)));
			setTextView(lblStepTotalValue, report == null ? none : AppCore.format(report.TotalStep, oneDecplace), report == null ? unableColor : core.color(core.checkStep(report.TotalStep, model.Owner)));
			lblCaloriesAvgValue.Text = report == null ? none : AppCore.format(report.AverageCalories, zeroDecplace);
			lblDistanceTotalValue.Text = report == null ? none : AppCore.format(report.TotalDistance, twoDecplace);

			// The empty panel shows exactly when source has no entries, and the scroll view is
			// hidden then.
			rlEmpty.Visibility = this.source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			scrollView.Visibility = this.source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		private void setTextView(TextView text, string value, string color)
		{
			// Color.ParseColor throws on a string it cannot parse, so color must be a form like
			// #RRGGBB.
			text.Text = value;
			text.SetTextColor(Color.ParseColor(color));
		}

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Flings that start under 125 pixels from the top are ignored. A horizontal travel of
			// more than 100 pixels moves to the next week when leftward and to the previous week
			// when rightward. The result is always false.
			if (e1.GetY() < 125) return false;
			if (e1.GetX() - e2.GetX() > 100)
			{
				if (model == null)
					return false;
				model.next();
			}
			else if (e1.GetX() - e2.GetX() < -100)
			{
				if (model == null)
					return false;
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

		public bool OnTouch(View v, MotionEvent e)
		{
			// Returning true consumes every touch, so the detector gets each gesture from its
			// first down event to the release.
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
