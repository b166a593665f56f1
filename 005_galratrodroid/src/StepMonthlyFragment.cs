/*
 * Shows one month of step counts as a bar chart, with average, maximum and minimum figures beside
 * it. The host activity supplies a shared StepHistoryViewModel in OnAttach. OnCreateView sets that
 * model to monthly duration, moves it to the current month, subscribes to DataUpdated and draws
 * once. The buttons and horizontal flings move the model to the next or previous period, and each
 * DataUpdated event copies the model's values into the local source list and redraws through
 * updateView. OnDestroyView releases the view references and unsubscribes.
 */
using System.Collections.Generic;
using galratro.application;
using galratro.domain;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
	public class StepMonthlyFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Set only in OnAttach, when the host implements IHistoryViewModelProvider and its model
		/// is a StepHistoryViewModel; otherwise it stays null.
		/// </summary>
		private StepHistoryViewModel model;
		private AppCore core;

		//view
		private View view;
		private ImageButton btnAfter, btnBefore;
		private TextView txtDuration;
		/// <summary>
		/// Local copy of the model's values that the chart draws; it is refilled on each reload
		/// event.
		/// </summary>
		List<MeasureValue> source = new List<MeasureValue>();

		//right panel
		private TextView
			lblStepAvgTitle,
			lblStepAvgValue,
			lblStepAvgUnit,
			lblCaloriesAvgTitle,
			lblCaloriesAvgValue,
			lblCaloriesAvgUnit,
			lblStepMaxTitle,
			lblStepMaxDate,
			lblStepMaxValue,
			lblStepMaxUnit,
			lblStepMinTitle,
			lblStepMinDate,
			lblStepMinValue,
			lblStepMinUnit;
		private TextView txtEmpty;
		private ScrollView scrollView;
		private RelativeLayout rlEmpty;

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			if (context is IHistoryViewModelProvider)
				this.model = (context as IHistoryViewModelProvider).model as StepHistoryViewModel;

		}

		StepBarChartView StepBarChartView;

		/// <summary>
		/// Precondition: OnAttach has set model, which is used directly from the DataUpdated
		/// subscription onward.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.core = ApplicationCore.instance;
			view = inflater.Inflate(Resource.Layout.step_history, container, false);

			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
			txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);

			//left panel
			txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
			scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);

			//right panel
			lblStepAvgTitle = view.FindViewById<TextView>(Resource.Id.lblStepAvgTitle);
			lblStepAvgValue = view.FindViewById<TextView>(Resource.Id.lblStepAvgValue);
			lblStepAvgUnit = view.FindViewById<TextView>(Resource.Id.lblStepAvgUnit);
			lblCaloriesAvgTitle = view.FindViewById<TextView>(Resource.Id.lblCaloriesAvgTitle);
			lblCaloriesAvgValue = view.FindViewById<TextView>(Resource.Id.lblCaloriesAvgValue);
			lblCaloriesAvgUnit = view.FindViewById<TextView>(Resource.Id.lblCaloriesAvgUnit);
			lblStepMaxTitle = view.FindViewById<TextView>(Resource.Id.lblStepMaxTitle);
			lblStepMaxDate = view.FindViewById<TextView>(Resource.Id.lblStepMaxDate);
			lblStepMaxValue = view.FindViewById<TextView>(Resource.Id.lblStepMaxValue);
			lblStepMaxUnit = view.FindViewById<TextView>(Resource.Id.lblStepMaxUnit);
			lblStepMinTitle = view.FindViewById<TextView>(Resource.Id.lblStepMinTitle);
			lblStepMinDate = view.FindViewById<TextView>(Resource.Id.lblStepMinDate);
			lblStepMinValue = view.FindViewById<TextView>(Resource.Id.lblStepMinValue);
			lblStepMinUnit = view.FindViewById<TextView>(Resource.Id.lblStepMinUnit);


			this.StepBarChartView = view.FindViewById<StepBarChartView>(Resource.Id.chartView);

			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			lblStepAvgTitle.Text = core.lang("STEP_AVERAGE");
			lblStepAvgUnit.Text = core.lang("STEP_AVERAGE_UNIT");
			lblCaloriesAvgTitle.Text = core.lang("CALORIE_AVERAGE");
			lblCaloriesAvgUnit.Text = core.lang("CALORIE_UNIT");
			lblStepMaxTitle.Text = core.lang("MAX_STEP");
			lblStepMaxUnit.Text = "步";
			lblStepMinTitle.Text = core.lang("MIN_STEP");
			lblStepMinUnit.Text = "步";

			btnAfter.Click += delegate{
				if (this.model == null)
					return;
				this.model.next();
			};

			btnBefore.Click += delegate{
				if (this.model == null)
					return;
				this.model.previous();
			};
			// The handler is subscribed before thisMonth(), so any update raised by that call is
			// handled.
			this.model.DataUpdated += OnDataUpdated;


			// Duration is set first, so the chart below receives Month and the range that
			// thisMonth() leaves in Begin and End.
			this.model.DurationType = Duration.Month;
			this.model.thisMonth();

			this.StepBarChartView.Owner = model.Owner;
			this.StepBarChartView.Duration = model.DurationType;
			this.StepBarChartView.setDateTimeRange(this.model.Begin, this.model.End);

			// Draws with whatever source holds now; data arrives later through OnDataUpdated.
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
			lblCaloriesAvgUnit = null;
			lblStepMaxTitle.Dispose();
			lblStepMaxTitle = null;
			lblStepMaxDate.Dispose();
			lblStepMaxDate = null;
			lblStepMaxValue.Dispose();
			lblStepMaxValue = null;
			lblStepMaxUnit.Dispose();
			lblStepMaxUnit = null;
			lblStepMinTitle.Dispose();
			lblStepMinTitle = null;
			lblStepMinDate.Dispose();
			lblStepMinDate = null;
			lblStepMinValue.Dispose();
			lblStepMinValue = null;
			lblStepMinUnit.Dispose();
			lblStepMinUnit = null;
			// Unsubscribing stops the shared model from calling back into this fragment after its
			// views are gone.
			model.DataUpdated -= OnDataUpdated;
			base.OnDestroyView();
		}

		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			// The work is marshalled to the UI thread because it touches views. The null check
			// skips events that arrive after OnDestroyView has cleared the view.
			Activity.RunOnUiThread(() =>
			{
				if (view == null) return;
				// Every update clears source, and only a reload refills it. A reload copies
				// model.values under a lock on that list, so any other update type draws an empty
				// chart.
				source.Clear();
				if (e.UpdateType == "reload")
				{
					lock (this.model.values)
					{
						source.AddRange(this.model.values);
						updateView();
					}
				}
				else
					updateView();

				// After a clear has been drawn, the model is asked to reload.
				if (e.UpdateType == "clear")
					this.model.reload();
			});
		}

		/// <summary>
		/// Refreshes the period label, the chart and the summary panel from model state. Each
		/// figure falls back to "--" in dark grey when the model has no report. Otherwise the
		/// figure is passed to AppCore.format with "N0" and coloured by core.checkStep for the
		/// model's owner.
		/// </summary>
		private void updateView()
		{
			this.txtDuration.Text = this.model.Duration;
			this.StepBarChartView.Values = source;
			this.StepBarChartView.setDateTimeRange(this.model.Begin, this.model.End);
			this.StepBarChartView.Invalidate();

			var report = model.report;
			var color_normal = "#333333";
			var empty = "--";
			var format = "N0";
			var format_cal = "N0";

			setTextView(lblCaloriesAvgValue,
				report == null ? empty : AppCore.format(report.AverageCalories, format_cal),
				report == null ? color_normal : core.color(core.checkStep(report.AverageCalories, this.model.Owner)));
			setTextView(lblStepAvgValue,
				report == null ? empty : AppCore.format(report.AverageStep, format),
			report == null ? color_normal : core.color(core.checkStep(report.AverageStep, this.model.Owner)));

			lblStepMaxDate.Text = report == null ? string.Empty : report.MaxDate.ToString("yyyy/MM/dd");
			setTextView(lblStepMaxValue,
				report == null ? empty : AppCore.format(report.Max, format),
				report == null ? color_normal : core.color(core.checkStep(report.Max, this.model.Owner)));

			lblStepMinDate.Text = report == null ? string.Empty : report.MinDate.ToString("yyyy/MM/dd");
			setTextView(lblStepMinValue,
				report == null ? empty : AppCore.format(report.Min, format),
				report == null ? color_normal : core.color(core.checkStep(report.Min, this.model.Owner)));

			// Visibility of the empty panel and the chart follows source, not report.
			rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		private void setTextView(TextView text, string value, string color)
		{
			text.Text = value;
			text.SetTextColor(Color.ParseColor(color));
		}

		#region GestureDetector

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Only flings that start 125 pixels or more below the top of the view count. A horizontal
		/// travel of more than 100 pixels picks the direction. From x=400 to x=250 gives 150, so a
		/// right-to-left swipe moves to the next period; from 250 to 400 gives -150 and moves to
		/// the previous one. Returns false in every case.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (e1.GetY() < 125f)
				return false;

			if (e1.GetX() - e2.GetX() > 100)
			{
				if (this.model == null)
					return false;
				this.model.next();
			}
			else if (e1.GetX() - e2.GetX() < -100)
			{
				if (this.model == null)
					return false;
				this.model.previous();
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

		GestureDetector gestureDetector;

		/// <summary>
		/// Feeds every event to the detector and returns true, so the view keeps receiving the rest
		/// of each gesture, which fling detection needs.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}

		#endregion
	}
}
