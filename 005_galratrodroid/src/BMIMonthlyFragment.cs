/*
 * Shows one month of BMI and weight history as a line chart plus two change summaries, all fed by
 * a BMIHistoryViewModel taken from the host activity. OnCreateView binds the layout, puts the
 * model into monthly mode and selects the current month. Whenever the model raises DataUpdated,
 * OnDataUpdated refreshes the source snapshot on the UI thread and updateView redraws from it and
 * from model.report. The before/after buttons and horizontal flings step the model to the previous
 * or next period. OnDestroyView releases the widgets, nulls view so queued callbacks stop, and
 * unsubscribes from the model.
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

	public class BMIMonthlyFragment : Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Snapshot the chart draws; refilled only on a "reload" update and emptied on every other
		/// update, and its count decides whether the empty overlay is shown.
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

            // The as cast leaves model null unless the host implements IHistoryViewModelProvider
            // and its model is a BMIHistoryViewModel; the button and fling handlers check for
            // that.
            if (context is IHistoryViewModelProvider)
				model = (context as IHistoryViewModelProvider).model as BMIHistoryViewModel;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.card_bmi_monthly, container, false);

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

			// The root view hands its touches to OnTouch, which feeds them to the gesture detector
			// so flings reach OnFling.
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

			// Subscribing before selecting the period means any DataUpdated raised while switching
			// to this month already reaches OnDataUpdated.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Month;

			model.thisMonth();

			BMILineChartView.Duration = model.DurationType;

			// Draws the current state at once; on first creation source is empty, so the empty
			// overlay shows until a reload update fills it.
			updateView();

			return view;
		}

		public override void OnDestroyView()
		{
			// A null view is what the guard in OnDataUpdated tests, so UI-thread actions queued
			// after this point skip the released widgets.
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

			// Stops the shared model from calling into this fragment once its widgets are gone.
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

				// Each update starts from an empty snapshot; only "reload" puts values back, so
				// any other update type renders the empty state.
				source.Clear();

				if (e.UpdateType == "reload")
				{
					// Copying and redrawing while holding the lock on the model's list keeps any
					// other code locking that list from changing it mid-copy.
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

				// The model is asked to reload only after the cleared state has been drawn.
				if (e.UpdateType == "clear")
				{
					model.reload();
				}
			});
		}

		/// <summary>
		/// Redraws every widget from source and model.report; a null report gives "--" labels, a
		/// grey range background and cleared arrows.
		/// </summary>
		private void updateView()
		{
			txtDuration.Text = model.Duration;

			BMILineChartView.Values = source;
			BMILineChartView.setDateTimeRange(model.Begin, model.End);
			BMILineChartView.Invalidate();

			var report = model.report;
			var blankValue = "--";

			// The magnitude is shown because the arrow carries the direction: a BMIChanges of -1.5
			// displays as 1.5 next to a down arrow.
			lblBMIChangedValue.Text = (report == null) ? blankValue : AppCore.format(Math.Abs(report.BMIChanges), string.Empty);
			lblBMIRange.Text = (report == null) ? blankValue : getConditionText(report.NewestCondition);

			var bmiRangeBackground = (report == null) ? "#333333" : core.color(report.NewestCondition);
			lblBMIRange.SetBackgroundColor(Color.ParseColor(bmiRangeBackground));

			// Id 0 clears the arrow background, used for no report or no change; -1 skips the call
			// and leaves the previous arrow in place.
			var imgBMIArrowResId = (report == null) ? 0 : getIcon(report.BMIChanges);
			if (imgBMIArrowResId > -1)
				imgBMIArrow.SetBackgroundResource(imgBMIArrowResId);
			setIconMargin(imgBMIArrow, (report == null) ? 0.0d : report.BMIChanges);

			lblWeightChangedValue.Text = (report == null) ? blankValue : AppCore.format(Math.Abs(report.WeightChanges), string.Empty);
			// Fills the localized format with the period's oldest and newest weights.
			lblWeightRange.Text = (report == null) ? blankValue : string.Format(core.lang("WEIGHT_CHANGED_FORMAT"), ((report == null) ? blankValue : AppCore.format(report.OldestWeight, string.Empty)), ((report == null) ? blankValue : AppCore.format(report.NewestWeight, string.Empty)));

			var imgWeightArrowResId = (report == null) ? 0 : getIcon(report.WeightChanges);
			if (imgWeightArrowResId > -1)
				imgWeightArrow.SetBackgroundResource(imgWeightArrowResId);
			setIconMargin(imgWeightArrow, (report == null) ? 0.0d : report.WeightChanges);

			// The overlay depends on source, not on the report, so it can appear while the report
			// labels still hold values.
			rlEmpty.Visibility = (source.Count == 0) ? ViewStates.Visible : ViewStates.Gone;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		/// <summary>
		/// Maps the sign of a change to an arrow drawable; -1 comes only from NaN, because NaN
		/// fails all three comparisons.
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
		/// Any condition other than the four listed falls back to the normal-status text.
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
		/// Sets a down arrow 25 pixels lower than an up arrow; for zero or NaN the current top
		/// margin is kept unchanged.
		/// </summary>
		private void setIconMargin(ImageView imgArrow, double changeValue)
		{
			var layoutParams = (ViewGroup.MarginLayoutParams) imgArrow.LayoutParameters;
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
		/// Ignores flings starting in the top 125 pixels; otherwise a horizontal travel over 100
		/// pixels picks the direction, so x=400 to x=250 (150 leftward) moves to the next month and
		/// the reverse to the previous one; always returns false.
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
		/// Returning true claims the whole touch sequence from the down event on, so the detector
		/// also receives the move and up events a fling needs.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
