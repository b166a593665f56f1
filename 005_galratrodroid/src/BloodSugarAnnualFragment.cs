/*
 * Shows a year of blood-sugar readings as a line chart plus a low, normal and high breakdown for
 * one meal time slot: before meal, after meal or other. The BGHistoryViewModel comes from the host
 * activity in OnAttach; OnCreateView then subscribes to its DataUpdated event, sets the year
 * duration and asks for the current year. Each update is handled on the UI thread, where readings
 * are copied into source, the chart and empty panel are refreshed, and setValues fills counts and
 * percentages from model.report. The arrow buttons and horizontal flings step the model to the
 * next or previous period, and the slot buttons change which counts are shown.
 */
namespace galratro.droid
{
    using System.Collections.Generic;
    using System.Dynamic;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using galratro.application;
    using galratro.domain;

    public class BloodSugarAnnualFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Each constant serves both as the slot id held in selectedTimeSlot and as the lang key
        /// for its button text; the other-slot button uses the separate OTHER_TIMESLOT key instead.
        /// </summary>
        const string BEFORE_MEAL = "BEFORE_MEAL";
        const string AFTER_MEAL = "AFTER_MEAL";
        const string OTHER = "OTHER";

        View view;
        BGHistoryViewModel model;

        ImageButton btnAfter;
        ImageButton btnBefore;
        TextView txtDuration;
        TextView txtEmpty;
        ScrollView scrollView;
        RelativeLayout rlEmpty;
        TextView txtTitle;

        TextView txtBeforeLowPercentLabel;
        TextView txtBeforeLowPercent;
        TextView txtBeforeNormalPercentLabel;
        TextView txtBeforeNormalPercent;
        TextView txtBeforeHighPercentLabel;
        TextView txtBeforeHighPercent;

        TextView txtBeforeLowTimes;
        TextView txtBeforeLowUnit;
        TextView txtBeforeNormalTimes;
        TextView txtBeforeNormalUnit;
        TextView txtBeforeHighTimes;
        TextView txtBeforeHighUnit;

        Button btnBeforeMeal;
        Button btnAfterMeal;
        Button btnOtherTime;

        BGLineChartView cvHistory;
        AppCore core;

        GestureDetector gestureDetector;
        /// <summary>
        /// Slot whose counts setValues shows and whose button updateView highlights; it starts as
        /// BEFORE_MEAL.
        /// </summary>
        string selectedTimeSlot;
        /// <summary>
        /// Readings drawn by the chart; the same list object is handed to cvHistory.Values on every
        /// updateView and is refilled in place by OnDataUpdated.
        /// </summary>
        List<MeasureValue> source = new List<MeasureValue>(); 

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The model is taken from the host only when it implements IHistoryViewModelProvider;
            // the arrow and fling handlers check for null before using it.
            if (context is IHistoryViewModelProvider)
            {
                this.model = (BGHistoryViewModel)((IHistoryViewModelProvider)context).model;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            core = ApplicationCore.instance;

            view = inflater.Inflate(Resource.Layout.objectAnaulyseLayout, container, false);
            btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
            btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
            txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);
            txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
            rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
            scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);
            btnBeforeMeal = view.FindViewById<Button>(Resource.Id.btnBeforeMeal);
            btnAfterMeal = view.FindViewById<Button>(Resource.Id.btnAfterMeal);
            btnOtherTime = view.FindViewById<Button>(Resource.Id.btnOtherTime);

            txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
            txtBeforeLowPercentLabel = view.FindViewById<TextView>(Resource.Id.txtLowPercentLabel);
            txtBeforeLowPercent = view.FindViewById<TextView>(Resource.Id.txtLowPercent);
            txtBeforeNormalPercentLabel = view.FindViewById<TextView>(Resource.Id.txtNormalPercentLabel);
            txtBeforeNormalPercent = view.FindViewById<TextView>(Resource.Id.txtNormalPercent);
            txtBeforeHighPercentLabel = view.FindViewById<TextView>(Resource.Id.txtHighPercentLabel);
            txtBeforeHighPercent = view.FindViewById<TextView>(Resource.Id.txtHighPercent);

            txtBeforeLowTimes = view.FindViewById<TextView>(Resource.Id.txtLowTimes);
            txtBeforeLowUnit = view.FindViewById<TextView>(Resource.Id.txtLowUnit);
            txtBeforeNormalTimes = view.FindViewById<TextView>(Resource.Id.txtNormalTimes);
            txtBeforeNormalUnit = view.FindViewById<TextView>(Resource.Id.txtNormalUnit);
            txtBeforeHighTimes = view.FindViewById<TextView>(Resource.Id.txtHighTimes);
            txtBeforeHighUnit = view.FindViewById<TextView>(Resource.Id.txtHighUnit);

            // The fragment's root view passes its touches to the gesture detector through OnTouch,
            // which is how flings change the period.
            view.SetOnTouchListener(this);
            gestureDetector = new GestureDetector(this);

            txtTitle.Text = core.lang("ANNUAL_TITLE");
            txtBeforeLowPercentLabel.Text = core.lang("LOW");
            txtBeforeNormalPercentLabel.Text = core.lang("NORMAL");
            txtBeforeHighPercentLabel.Text = core.lang("HIGH");
            txtBeforeLowUnit.Text = core.lang("TIMES");
            txtBeforeNormalUnit.Text = core.lang("TIMES");
            txtBeforeHighUnit.Text = core.lang("TIMES");

            active(btnBeforeMeal);
            deactive(btnAfterMeal);
            deactive(btnOtherTime);

            btnBeforeMeal.Text = core.lang(BEFORE_MEAL);
            btnAfterMeal.Text = core.lang(AFTER_MEAL);
            btnOtherTime.Text = core.lang("OTHER_TIMESLOT");

            btnBeforeMeal.Click += (sender, e) =>
            {
                selectedTimeSlot = BEFORE_MEAL;
				updateView();
            };
            btnAfterMeal.Click += (sender, e) =>
            {
                selectedTimeSlot = AFTER_MEAL;
				updateView();
            };
            btnOtherTime.Click += (sender, e) =>
            {
                selectedTimeSlot = OTHER;
				updateView();
            };

            cvHistory = view.FindViewById<BGLineChartView>(Resource.Id.cvHistory);
            // Steps the model to the next period and highlights the before-meal button; any new
            // readings reach the screen through OnDataUpdated.
            btnAfter.Click += (sender, e) =>
            {
				if (model == null)
				{
					return;
				}
				model.next();
                active(btnBeforeMeal);
                deactive(btnAfterMeal);
                deactive(btnOtherTime);
            };
            btnBefore.Click += (sender, e) =>
            {
                if (model == null)
                {
                    return;
                }
                model.previous();
                active(btnBeforeMeal);
                deactive(btnAfterMeal);
                deactive(btnOtherTime);
            };
            selectedTimeSlot = BEFORE_MEAL;
            // Subscribing before thisYear() lets any update that call raises reach OnDataUpdated.
            model.DataUpdated += OnDataUpdated;
            model.DurationType = galratro.application.Duration.Year;
            model.thisYear();

            // The chart gets the owner, duration and date range before its first draw; updateView
            // renews the range after each update.
            cvHistory.Owner = model.Owner;
            cvHistory.Duration = model.DurationType;
            cvHistory.setDateTimeRange(model.Begin, model.End);
            updateView();
            return view;
        }

        /// <summary>
        /// Disposes the bound buttons and root view and nulls view, so an OnDataUpdated callback
        /// still queued on the UI thread sees view == null and returns without touching them.
        /// </summary>
        public override void OnDestroyView()
        {
            core = null;

            btnAfter.Dispose();
            btnAfter = null;
            btnBefore.Dispose();
            btnBefore = null;
            txtDuration.Dispose();
            txtDuration = null;
            btnBeforeMeal.Dispose();
            btnBeforeMeal = null;
            btnAfterMeal.Dispose();
            btnAfterMeal = null;
            btnOtherTime.Dispose();
            btnOtherTime = null;
            view.Dispose();
            view = null;

			// Unsubscribing stops further updates from the model, which belongs to the host
			// activity rather than to this fragment.
			model.DataUpdated -= OnDataUpdated;
            base.OnDestroyView();
        }

        void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            // Work is posted to the UI thread because it touches views and the source list the
            // chart draws from.
            Activity.RunOnUiThread(() =>
            {
                if (view == null) return;
                source.Clear();

                // Only a reload brings readings: they are copied from model.values while holding a
                // lock on that list, so other code locking the same list cannot change it
                // mid-copy. Any other update type leaves source empty, so the empty panel is
                // shown.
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

                // After a clear, the empty state is drawn first and a reload is then requested
                // from the model.
                if (e.UpdateType == "clear")
                {
                    model.reload();
                }
            });
        }

		/// <summary>
		/// Redraws the chart from source with the model's current range, switches between the empty
		/// panel and the scroll view on source.Count, highlights the selected slot button and
		/// refills the counts.
		/// </summary>
		void updateView()
		{
            cvHistory.Values = source;
            cvHistory.setDateTimeRange(model.Begin, model.End);
			 
			txtDuration.Text = model.Duration;
			cvHistory.Invalidate();

			// With zero readings the empty message panel is shown and the scroll view holding the
			// chart and counts is hidden; otherwise the reverse.
			rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");

			switch(selectedTimeSlot){
				case BEFORE_MEAL:
                    active(btnBeforeMeal);
                    deactive(btnAfterMeal);
                    deactive(btnOtherTime);
					break;
                case AFTER_MEAL:
                    deactive(btnBeforeMeal);
                    active(btnAfterMeal);
                    deactive(btnOtherTime);
                    break;
                case OTHER:
                    deactive(btnBeforeMeal);
                    deactive(btnAfterMeal);
                    active(btnOtherTime);
                    break;
			}

            setValues(selectedTimeSlot);
		}

        void active(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.timeslot_on);
            button.SetTextColor(Resources.GetColor(Resource.Color.white));
        }

        void deactive(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.timeslot_off);
            button.SetTextColor(Resources.GetColor(Resource.Color.lightblack));
        }

        /// <summary>
        /// Fills the three percent and three count labels for one slot from model.report; the
        /// txtBefore labels are reused for every slot. With no report or no summary each label
        /// shows the placeholder instead.
        /// </summary>
        void setValues(string timeSlot)
        {
            var report = model.report;
            var summary = report?.Summary;
            var defaultEmpty = "--";
            var percentFormat = "0%";
            var timeFormat = "0";
            double sum;
            if (timeSlot == BEFORE_MEAL)
            {
                // The total is floored at 1 so an all-zero slot gives 0/1 rather than a division
                // by zero. Example: 2 low, 5 normal and 3 high give a sum of 10 and ratios 0.2,
                // 0.5 and 0.3, formatted with the 0% pattern, while the raw counts use the 0
                // pattern.
                sum = summary == null ? 0 : System.Math.Max(1, report.LowerCountOfBeforeMeal + report.NormalCountOfBeforeMeal + report.HigherCountOfBeforeMeal);
                txtBeforeLowPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.LowerCountOfBeforeMeal / sum, percentFormat);
                txtBeforeNormalPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.NormalCountOfBeforeMeal / sum, percentFormat);
                txtBeforeHighPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.HigherCountOfBeforeMeal / sum, percentFormat);
                txtBeforeLowTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.LowerCountOfBeforeMeal, timeFormat);
                txtBeforeNormalTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.NormalCountOfBeforeMeal, timeFormat);
                txtBeforeHighTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.HigherCountOfBeforeMeal, timeFormat);
            }
            if (timeSlot == AFTER_MEAL)
            {
                sum = summary == null ? 0 : System.Math.Max(1, report.LowerCountOfAfterMeal + report.NormalCountOfAfterMeal + report.HigherCountOfAfterMeal);
                txtBeforeLowPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.LowerCountOfAfterMeal / sum, percentFormat);
                txtBeforeNormalPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.NormalCountOfAfterMeal / sum, percentFormat);
                txtBeforeHighPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.HigherCountOfAfterMeal / sum, percentFormat);
                txtBeforeLowTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.LowerCountOfAfterMeal, timeFormat);
                txtBeforeNormalTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.NormalCountOfAfterMeal, timeFormat);
                txtBeforeHighTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.HigherCountOfAfterMeal, timeFormat);
            }
            if (timeSlot == OTHER)
            {
                sum = summary == null ? 0 : System.Math.Max(1, report.LowerCountOfOther + report.NormalCountOfOther + report.HigherCountOfOther);
                txtBeforeLowPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.LowerCountOfOther / sum, percentFormat);
                txtBeforeNormalPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.NormalCountOfOther / sum, percentFormat);
                txtBeforeHighPercent.Text = summary == null ? defaultEmpty : AppCore.format(report.HigherCountOfOther / sum, percentFormat);
                txtBeforeLowTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.LowerCountOfOther, timeFormat);
                txtBeforeNormalTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.NormalCountOfOther, timeFormat);
                txtBeforeHighTimes.Text = summary == null ? defaultEmpty : AppCore.format(report.HigherCountOfOther, timeFormat);
            }
        }

        /// <summary>
        /// The detector callbacks other than OnFling do nothing and return false; OnTouch still
        /// consumes every event.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Flings that start less than 125 pixels from the top of the view are ignored. Otherwise a
        /// horizontal travel of more than 100 pixels picks the direction: start x 400 and end x 250
        /// give 150, a leftward fling, so next(); start 250 and end 400 give -150, so previous().
        /// Smaller moves do nothing.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1.GetY() < 125)
            {
                return false;
            }
            if (e1.GetX() - e2.GetX() > 100)
            {
				if (model == null)
				{
					return false;
				}
				model.next();
            }
            else if (e1.GetX() - e2.GetX() < -100)
            {
                if (model == null)
                {
                    return false;
                }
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
        /// Every touch goes to the detector and true is returned so the view keeps receiving the
        /// move and up events needed to recognise a fling.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);
            return true;
        }
    }
}
