/*
 * Shows one month of muscle-ratio history: a line chart, the change over the period with an up or
 * down arrow, and the newest condition. The view model comes from the host activity in OnAttach
 * and must be present before OnCreateView. OnCreateView subscribes to DataUpdated, puts the model
 * in month mode and loads the current month. Buttons and horizontal flings move to the next or
 * previous month. Each "reload" event copies model values into source, then updateView redraws.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    public class MuscleRatioMonthlyFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		MuscleRatioHistoryViewModel model;
        AppCore core;
        View view;
        ImageButton btnAfter;
        ImageButton btnBefore;
        TextView txtDuration;
        TextView lblBMIChangedTitle;
        TextView lblBMIChangedValue;
        TextView lblBMIRange;
        TextView txtEmpty;
		RelativeLayout rlEmpty;
        ImageView imgBMIArrow;
        MuscleRatioLineChartView BMILineChartView;
        GestureDetector gestureDetector;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The as-cast leaves model null when the host supplies another view model type.
            if (context is IHistoryViewModelProvider) model = (context as IHistoryViewModelProvider).model as galratro.application.MuscleRatioHistoryViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            core = ApplicationCore.instance;

            view = inflater.Inflate(Resource.Layout.fragment_muscle_ratio_history, container, false);
            btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
            btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
            txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);
            txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
            rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
            lblBMIChangedTitle = view.FindViewById<TextView>(Resource.Id.lblBMIChangedTitle);
            lblBMIChangedValue = view.FindViewById<TextView>(Resource.Id.lblBMIChangedValue);
            lblBMIRange = view.FindViewById<TextView>(Resource.Id.lblBMIRange);
            BMILineChartView = view.FindViewById<MuscleRatioLineChartView>(Resource.Id.BMILineChartView);
            imgBMIArrow = view.FindViewById<ImageView>(Resource.Id.imgBMIArrow);

            // The fragment is its own touch listener; OnTouch passes every event to the gesture
            // detector created next.
            view.SetOnTouchListener(this);
            gestureDetector = new GestureDetector(this);

            lblBMIChangedTitle.Text = core.lang("MUSCLE_RATIO_CHANGED");

            btnAfter.Click += (object sender, EventArgs e) =>
            {
                if (model == null) return;
                model.next();
            };

            btnBefore.Click += (object sender, EventArgs e) =>
            {
                if (model == null) return;
                model.previous();
            };

            // Subscribing before thisMonth() lets a DataUpdated raised while the month loads reach
            // OnDataUpdated.
            model.DataUpdated += OnDataUpdated;
            model.DurationType = Duration.Month;
            model.thisMonth();

            BMILineChartView.Duration = model.DurationType;

            // Draws once right away, so the labels and the empty notice show before any event.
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
            lblBMIChangedTitle.Dispose();
            lblBMIChangedTitle = null;
            lblBMIChangedValue.Dispose();
            lblBMIChangedValue = null;
            lblBMIRange.Dispose();
            lblBMIRange = null;
            imgBMIArrow.Dispose();
            imgBMIArrow = null;

            // Unsubscribing stops the shared model from calling into this destroyed view.
            model.DataUpdated -= OnDataUpdated;
            base.OnDestroyView();
        }

        void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            // Posting to the UI thread lets the event be raised from any thread; the null view
            // check drops events that arrive after OnDestroyView.
            Activity.RunOnUiThread(() =>
            {
                if (view == null) return;
                // Any update type other than "reload" leaves source empty, so the chart draws no
                // data and the empty notice shows.
                source.Clear();
                if (e.UpdateType == "reload")
                {
                    // Locking model.values keeps this copy from overlapping other code that locks
                    // the same list.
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
                // After a "clear" has drawn the empty state, the model is asked to reload.
                if (e.UpdateType == "clear") model.reload();
            });
        }

        void updateView()
        {
            txtDuration.Text = model.Duration;

            BMILineChartView.Values = source;
            BMILineChartView.setDateTimeRange(model.Begin, model.End);
            BMILineChartView.Invalidate();

            MuscleRatioReport report = model.report;

            String empty = "--";
            // Only the size of the change is shown. For example, -1.2 displays as 1.2 beside the
            // down arrow with a 25 px top margin. With no report, the fields fall back to "--" and
            // #333333.
            lblBMIChangedValue.Text = report != null ? AppCore.format(Math.Abs(report.MuscleRatioChanges), string.Empty) : empty;
            lblBMIRange.Text = report != null ? getConditionText(report.NewestCondition) : empty;
            String color = report != null ? core.color(report.NewestCondition) : "#333333";
            lblBMIRange.SetBackgroundColor(Android.Graphics.Color.ParseColor(color));
            // Resource 0 clears the arrow, which happens when there is no report or the change is
            // exactly zero.
            int iconId = report != null ? getIcon(report.MuscleRatioChanges) : 0;
            imgBMIArrow.SetBackgroundResource(iconId);
            setIconMargin(imgBMIArrow, report != null ? report.MuscleRatioChanges : 0.0f);

            rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
        }

        /// <summary>
        /// A positive change gives the up arrow, a negative one the down arrow, and zero no icon.
        /// Only a value that fails all three tests, such as NaN, reaches -1.
        /// </summary>
        int getIcon(double changeValue)
        {
            if (changeValue > 0) return Resource.Drawable.icon_updown_arrow_up;
            if (changeValue < 0) return Resource.Drawable.icon_updown_arrow_down;
            if (changeValue.Equals(0.0f)) return 0;
            return -1;
        }

        string getConditionText(MuscleRatioCondition condition)
        {
            return core.lang("BMI_STATUS_NORMAL");
        }

		/// <summary>
		/// Only a nonzero change moves the arrow: margin 0 for up, 25 for down. A zero change keeps
		/// whatever margin was set before.
		/// </summary>
		void setIconMargin(ImageView imgArrow, double changeValue)
		{
			ViewGroup.MarginLayoutParams param = (ViewGroup.MarginLayoutParams)imgArrow.LayoutParameters;

			if (changeValue > 0)
			{
				param.TopMargin = 0;
			}
			if (changeValue < 0)
			{
				param.TopMargin = 25;
			}

			imgArrow.LayoutParameters = param;
		}



        // Gesture methods
        #region -----IOnGestureListener implementation

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // Flings that start above y = 125 px are ignored so that dragging on the line chart
            // does not change the month.
            if (e1.GetY() < 125) return false; // disable gesture on LineChart

            // A leftward swipe longer than 100 px goes forward. For example, x 400 to 250 gives
            // 150 > 100, so next() runs. A rightward swipe longer than 100 px goes back.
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

        public bool OnTouch(View v, MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);
            // Returning true claims the whole touch stream, so the detector receives the move and
            // up events it needs to recognize a fling.
            return true;
        }
        #endregion

        /// <summary>
        /// The chart's data, owned by this fragment: refilled from model.values on each reload and
        /// handed to the chart view as the same list object.
        /// </summary>
        private List<MeasureValue> source = new List<MeasureValue>();
    }
}
