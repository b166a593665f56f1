/*
 * Shows one week of BMI and weight history as a line chart with BMI and weight change summaries,
 * backed by the BMIHistoryViewModel that the host activity provides. OnCreateView binds the
 * layout, sets the model to weekly mode and selects the current week. Each DataUpdated from the
 * model is handled on the UI thread by OnDataUpdated, which rebuilds the source snapshot before
 * updateView redraws from it and from model.report. Buttons and horizontal flings move the model
 * one period back or forward; OnDestroyView releases the widgets, nulls view and unsubscribes.
 */
namespace galratro.droid
{
	using System;
	using System.Collections.Generic;

	using Android.Content;
	using Android.Graphics;
	using Android.OS;
	using Android.Widget;
	using Android.Views;
	using galratro.application;
	using galratro.domain;
	using Android.Support.V4.App;

	using GestureDetector = Android.Views.GestureDetector;

	using Java.Util;

	public class BMIWeeklyFragment : Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Values handed to the chart; refilled only on a "reload" update and cleared on all
		/// others, and an empty list shows the empty overlay.
		/// </summary>
		private List<MeasureValue> source = new List<MeasureValue>();

		private BMIHistoryViewModel model;
		private AppCore core;

		private View view;
		private ImageButton btnAfter;
		private ImageButton btnBefore;

		private TextView txtDuration;

		private TextView lblBMIChangedTitle;
		private TextView lblBMIChangedValue;
		private TextView lblBMIRange;

		private TextView lblWeightChangedTitle;
		private TextView lblWeightChangedValue;
		private TextView lblWeightRange;

		private TextView txtEmpty;
		private RelativeLayout rlEmpty;

		private ImageView imgBMIArrow;
		private ImageView imgWeightArrow;

		private BMILineChartView BMILineChartView;

		private GestureDetector gestureDetector;

		public override void OnAttach(Context context)
		{
            base.OnAttach(context);

            // model stays null unless the host implements IHistoryViewModelProvider and exposes a
            // BMIHistoryViewModel; the navigation handlers guard against null.
            if (context is IHistoryViewModelProvider)
				model = (context as IHistoryViewModelProvider).model as BMIHistoryViewModel;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.card_bmi_weekly, container, false);

			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);

			txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);

			txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);

			lblBMIChangedTitle = view.FindViewById<TextView>(Resource.Id.lblBMIChangedTitle);
			lblBMIChangedValue = view.FindViewById<TextView>(Resource.Id.lblBMIChangedValue);
			lblBMIRange = view.FindViewById<TextView>(Resource.Id.lblBMIRange);

			lblWeightChangedTitle = view.FindViewById<TextView>(Resource.Id.lblWeightChangedTitle);
			lblWeightChangedValue = view.FindViewById<TextView>(Resource.Id.lblWeightChangedValue);
			lblWeightRange = view.FindViewById<TextView>(Resource.Id.lblWeightRange);

			BMILineChartView = view.FindViewById<BMILineChartView>(Resource.Id.BMILineChartView);

			imgBMIArrow = view.FindViewById<ImageView>(Resource.Id.imgBMIArrow);
			imgWeightArrow = view.FindViewById<ImageView>(Resource.Id.imgWeightArrow);

			// Touches on the root view go to OnTouch and from there to the gesture detector.
			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			lblBMIChangedTitle.Text = core.lang("BMI_CHANGED");
			lblWeightChangedTitle.Text = core.lang("WEIGHT_CHANGED");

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

			// Subscribing first lets any DataUpdated raised while switching to this week reach
			// OnDataUpdated.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Week;

			model.thisWeek();

			BMILineChartView.Duration = model.DurationType;

			// Draws immediately; on first creation source is still empty, so the empty overlay
			// shows until a reload arrives.
			updateView();

			return view;
		}

		public override void OnDestroyView()
		{
			// OnDataUpdated checks this null view, so actions already queued on the UI thread
			// return without touching released widgets.
			view.Dispose();
			view = null;

			btnAfter.Dispose();
			btnAfter = null;

			btnBefore.Dispose();
			btnBefore = null;

			lblBMIChangedTitle.Dispose();
			lblBMIChangedTitle = null;

			lblBMIChangedValue.Dispose();
			lblBMIChangedValue = null;

			lblBMIRange.Dispose();
			lblBMIRange = null;

			lblWeightChangedTitle.Dispose();
			lblWeightChangedTitle = null;

			lblWeightChangedValue.Dispose();
			lblWeightChangedValue = null;

			lblWeightRange.Dispose();
			lblWeightRange = null;

			imgBMIArrow.Dispose();
			imgBMIArrow = null;

			imgWeightArrow.Dispose();
			imgWeightArrow = null;

			// Prevents the shared model from calling back into this fragment after its widgets are
			// released.
			model.DataUpdated -= OnDataUpdated;

			base.OnDestroyView();
		}

		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				// The view may have been destroyed before this action runs.
				if (view == null)
					return;

				// Cleared on every update; only "reload" refills it, so other update types draw
				// the empty state.
				source.Clear();

				if (e.UpdateType == "reload")
				{
					// Holding the lock on the model's list while copying and redrawing keeps any
					// other code locking the same list from changing it during the copy.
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

				// The reload request follows drawing the cleared state.
				if (e.UpdateType == "clear")
				{
					model.reload();
				}
			});
		}

		/// <summary>
		/// Rebuilds every widget from source and model.report; with no report the labels show "--",
		/// the range background turns grey and the arrows are cleared.
		/// </summary>
		private void updateView()
		{
			txtDuration.Text = model.Duration;

			BMILineChartView.Values = source;
			BMILineChartView.setDateTimeRange(model.Begin, model.End);
			BMILineChartView.Invalidate();

			var report = model.report;
			var blankValue = "--";

			// Only the magnitude is printed, direction comes from the arrow: a change of -0.8
			// shows as 0.8 with a down arrow.
			lblBMIChangedValue.Text = (report == null) ? blankValue : AppCore.format(Math.Abs(report.BMIChanges), string.Empty);
			lblBMIRange.Text = (report == null) ? blankValue : getConditionText(report.NewestCondition);

			var bmiRangeBackground = (report == null) ? "#333333" : core.color(report.NewestCondition);
			lblBMIRange.SetBackgroundColor(Color.ParseColor(bmiRangeBackground));

			// Id 0 clears the arrow for no report or zero change; -1 skips the call, keeping
			// whatever arrow was set before.
			var imgBMIArrowResId = (report == null) ? 0 : getIcon(report.BMIChanges);
			if (imgBMIArrowResId > -1)
				imgBMIArrow.SetBackgroundResource(imgBMIArrowResId);
			setIconMargin(imgBMIArrow, (report == null) ? 0.0d : report.BMIChanges);

			lblWeightChangedValue.Text = (report == null) ? blankValue : AppCore.format(Math.Abs(report.WeightChanges), string.Empty);
			// Inserts the week's oldest and newest weights into the localized format.
			lblWeightRange.Text = (report == null) ? blankValue : string.Format(core.lang("WEIGHT_CHANGED_FORMAT"), ((report == null) ? blankValue : AppCore.format(report.OldestWeight, string.Empty)), ((report == null) ? blankValue : AppCore.format(report.NewestWeight, string.Empty)));

			var imgWeightArrowResId = (report == null) ? 0 : getIcon(report.WeightChanges);
			if (imgWeightArrowResId > -1)
				imgWeightArrow.SetBackgroundResource(imgWeightArrowResId);
			setIconMargin(imgWeightArrow, (report == null) ? 0.0d : report.WeightChanges);

			// Visibility follows source, not the report, so report labels and the empty overlay
			// can show together.
			rlEmpty.Visibility = (source.Count == 0) ? ViewStates.Visible : ViewStates.Gone;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		/// <summary>
		/// Chooses an up or down drawable by sign, 0 for exactly zero, and -1 only for NaN, which
		/// fails every comparison.
		/// </summary>
		private int getIcon(double changeValue)
		{
			if (changeValue > 0)
				return Resource.Drawable.ic_up_primary_2x;

			if (changeValue < 0)
				return Resource.Drawable.ic_down_primary_2x;

			if (changeValue.Equals(0d))
				return 0;

			return -1;
		}

		/// <summary>
		/// Unlisted conditions fall back to the normal-status text.
		/// </summary>
		private string getConditionText(BMICondition condition)
		{
			switch (condition)
			{
				case BMICondition.Slim:
					return core.lang("BMI_STATUS_SLIM");
				case BMICondition.Normal:
					return core.lang("BMI_STATUS_NORMAL");
				case BMICondition.OverWeight:
					return core.lang("BMI_STATUS_OVER_WEIGHT");
				case BMICondition.Fat:
					return core.lang("BMI_STATUS_FAT");
			}

			return core.lang("BMI_STATUS_NORMAL");
		}

		/// <summary>
		/// A down arrow sits 25 pixels lower than an up arrow; zero or NaN keeps the current
		/// margin.
		/// </summary>
		private void setIconMargin(ImageView imgArrow, double changeValue)
		{
			var layoutParams = (ViewGroup.MarginLayoutParams)imgArrow.LayoutParameters;
			if (changeValue > 0)
				layoutParams.TopMargin = 0;

			if (changeValue < 0)
				layoutParams.TopMargin = 25;

			imgArrow.LayoutParameters = layoutParams;
		}

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Flings beginning above y=125 are ignored; a horizontal travel beyond 100 pixels picks
		/// next (leftward, e.g. x=300 to x=150) or previous (rightward); always returns false.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (e1.GetY() < 125)
			{
				return false;
			}
		
			if (e1.GetX() - e2.GetX() > 100)
			{
				if (model == null) return false;
				model.next();
			}
			else if (e1.GetX() - e2.GetX() < -100)
			{
				if (model == null) return false;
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
		/// Returning true keeps the touch sequence coming to this listener after the down event, so
		/// the detector can see a complete fling.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
