/*
 * Shows one year of step history from a StepHistoryViewModel shared with the host. OnAttach takes
 * the model from the context, and OnCreateView binds the layout, subscribes to DataUpdated, then
 * switches the model to a yearly duration for the current year. Each update is posted to the UI
 * thread. A reload copies model.values into source, and updateView then rolls the entries into
 * monthly bar totals and fills the average, maximum and minimum labels from model.report. The
 * buttons and horizontal flings move the model's period. OnDestroyView releases the views and
 * unsubscribes, and a null view field marks the fragment as torn down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using galratro.application;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using galratro.domain;
using Android.Graphics;

namespace galratro.droid
{
	/// <summary>
	/// Takes raw touches on its root view and passes them to a GestureDetector, for which it also
	/// supplies the gesture callbacks; only OnFling acts on them.
	/// </summary>
	public class StepAnnualFragment : Fragment
        , Android.Views.View.IOnTouchListener
        , Android.Views.GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Stays null if the context is not an IHistoryViewModelProvider or its model is not a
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
		private TextView lblStepMaxTitle;
		private TextView lblStepMaxDate;
		private TextView lblStepMaxValue;
		private TextView lblStepMaxUnit;
		private TextView lblStepMinTitle;
		private TextView lblStepMinDate;
		private TextView lblStepMinValue;
		private TextView lblStepMinUnit;

		private TextView txtEmpty;
		private ScrollView scrollView;

		/// <summary>
		/// Local copy of model.values, refilled only on a reload and cleared on every update, so
		/// drawing never reads the model's own list.
		/// </summary>
		private List<MeasureValue> source = new List<MeasureValue>();
		private StepBarChartView StepBarChartView;
		private GestureDetector gestureDetector;
		private RelativeLayout rlEmpty;

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);
			if (context is IHistoryViewModelProvider)
				model = (context as IHistoryViewModelProvider).model as StepHistoryViewModel;
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// model must already be set by OnAttach, because the subscription below uses it
			// without the null check the button handlers make.
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.StepAnnualFragment, container, false);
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
			lblStepMaxTitle = view.FindViewById<TextView>(Resource.Id.lbl_step_max_title);
			lblStepMaxDate = view.FindViewById<TextView>(Resource.Id.lbl_step_max_date);
			lblStepMaxValue = view.FindViewById<TextView>(Resource.Id.lbl_step_max_value);
			lblStepMaxUnit = view.FindViewById<TextView>(Resource.Id.lbl_step_max_unit);
			lblStepMinTitle = view.FindViewById<TextView>(Resource.Id.lbl_step_min_title);
			lblStepMinDate = view.FindViewById<TextView>(Resource.Id.lbl_step_min_date);
			lblStepMinValue = view.FindViewById<TextView>(Resource.Id.lbl_step_min_value);
			lblStepMinUnit = view.FindViewById<TextView>(Resource.Id.lbl_step_min_unit);

			StepBarChartView = view.FindViewById<StepBarChartView>(Resource.Id.step_bar);

			// Every touch on the root view goes through OnTouch into gestureDetector, which calls
			// back OnFling for swipes.
			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			lblStepAvgTitle.Text = core.lang("STEP_AVERAGE");
			lblStepAvgUnit.Text = core.lang("STEP_AVERAGE_UNIT");
			lblCaloriesAvgTitle.Text = core.lang("CALORIE_AVERAGE");
			lblCaloriesAvgUnit.Text = core.lang("CALORIE_UNIT");
			lblStepMaxTitle.Text=core.lang("MAX_STEP");
			// The unit for maximum and minimum steps is a fixed literal, not a core.lang lookup,
			// so it does not follow the language setting.
			lblStepMaxUnit.Text = "步";
			lblStepMinTitle.Text=core.lang("MIN_STEP");
			lblStepMinUnit.Text = "步";

			// The handler only moves the model's period and does not redraw; the screen changes
			// only when the model raises DataUpdated.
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

			// The subscription comes before DurationType and thisYear, so any DataUpdated raised
			// by those calls reaches OnDataUpdated.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Year;
			model.thisYear();

			// The chart gets the owner, the yearly duration and the Begin to End range before any
			// values, so the first draw uses the right axis.
			StepBarChartView.Owner = model.Owner;
			StepBarChartView.Duration = model.DurationType;
			StepBarChartView.setDateTimeRange(model.Begin, model.End);

			updateView();
			return view;
		}

		/// <summary>
		/// Each Java-backed view wrapper is disposed and its field nulled. A null view is what
		/// OnDataUpdated checks, so updates already queued on the UI thread return without touching
		/// disposed views.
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

			// Unsubscribing stops the host's model from calling into this fragment once its views
			// are gone.
			model.DataUpdated -= OnDataUpdated;
			base.OnDestroyView();
		}

		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			// All work is posted to the UI thread, because the event is not guaranteed to arrive
			// there and views may only be changed on it.
			Activity.RunOnUiThread(() =>
			{
				if (view == null) return;
				// Only a reload refills source, copying model.values while holding a lock on that
				// list, so code that locks the same object cannot change it mid-copy. Any other
				// update type redraws with an empty source and shows the empty panel.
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
				// After a clear, the redraw above has already run with an empty source; only then
				// is the model asked to reload.
				if (e.UpdateType == "clear")
					model.reload();
			});
		}

		private void updateView()
		{
			txtDuration.Text = model.Duration;
			// Entries are grouped by the first day of their month and their step counts summed,
			// and each entry must be a Step for the cast to yield a count. Example: 4000 steps on
			// the 5th and 6000 on the 20th of one month become a single bar dated the 1st of that
			// month with 10000.
			var values = source.GroupBy(data => new DateTime(data.date_time.Year, data.date_time.Month, 1))
					.Select(list => new Step() { step = list.Select(data => (data as Step).step).Sum(), date_time = list.Key })
					.ToList<MeasureValue>();
			StepBarChartView.Values = values;
			StepBarChartView.setDateTimeRange(model.Begin, model.End);
			StepBarChartView.Invalidate();

			// When report is null, each value label shows none in unableColor and both date labels
			// are blank.
			var report = model.report;
			var none = "--";
			// Both variables hold the .NET format string N0, so averages and extremes print with
			// no decimal places.
			var zeroDecplace = "N0";
			var oneDecplace = "N0";

			var unableColor = "#333333";

			lblCaloriesAvgValue.Text = report == null ? none : AppCore.format(report.AverageCalories, oneDecplace);
			// The value color comes from core.checkStep rating the count for model.Owner;
			// core.color turns that rating into a color string, which setTextView parses.
			setTextView(lblStepAvgValue, report == null ? none : AppCore.format(report.AverageStep, zeroDecplace), report == null ? unableColor : core.color(core.checkStep(report.AverageStep, model.Owner)));
			// In a .NET custom date format the slash stands for the culture's date separator, so
			// the printed date can vary by locale.
			lblStepMaxDate.Text = report == null ? string.Empty : report.MaxDate.ToString("yyyy/MM/dd");
			setTextView(lblStepMaxValue, report == null ? none : AppCore.format(report.Max, zeroDecplace), report == null ? unableColor : core.color(core.checkStep(report.Max, model.Owner)));
			lblStepMinDate.Text = report == null ? string.Empty : report.MinDate.ToString("yyyy/MM/dd");
			setTextView(lblStepMinValue, report == null ? none : AppCore.format(report.Min, zeroDecplace), report == null ? unableColor : core.color(core.checkStep(report.Min, model.Owner)));

			// The empty panel and the scroll view are never both visible. The choice rests on the
			// number of monthly groups, which is zero exactly when source is empty.
			rlEmpty.Visibility = values.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			scrollView.Visibility = values.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		/// <summary>
		/// Color.ParseColor throws if it cannot parse the string, so color must be in a form it
		/// accepts, such as #RRGGBB.
		/// </summary>
		private void setTextView(TextView text,string value,string color)
		{
			text.Text = value;
			text.SetTextColor(Color.ParseColor(color));
		}

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// A fling that starts less than 125 pixels from the top is ignored. A leftward travel
			// of more than 100 pixels calls next, a rightward one calls previous, and a shorter
			// one does nothing. Example: from x 400 to x 250 is 150, which calls next. The result
			// is false in every case.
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

		/// <summary>
		/// Returning true consumes each touch, so after the first down event the view keeps getting
		/// the rest of the gesture and the detector sees it through to the release.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
