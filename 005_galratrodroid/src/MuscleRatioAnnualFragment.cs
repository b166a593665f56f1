/*
 * Shows a year of muscle ratio readings as a line chart, with the size and direction of the change
 * and a condition label, and moves between years through two buttons or a horizontal swipe.
 * OnAttach takes the MuscleRatioHistoryViewModel from the host activity, and OnCreateView relies
 * on it to subscribe to DataUpdated, choose Duration.Year and load the current year. Updates are
 * posted to the UI thread, where a "reload" copies the model's values into source before
 * updateView redraws the chart and labels. OnDestroyView disposes the views and unsubscribes;
 * setting view to null makes any update still queued return early.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using galratro.domain;
using galratro.application;
using V4App = Android.Support.V4.App;
using Android.Views.Animations;
using Android.Graphics;

namespace galratro.droid
{
    /// <summary>
    /// The fragment is its own touch listener and gesture listener, so touches on the root view
    /// flow through a GestureDetector back into OnFling here.
    /// </summary>
    public class MuscleRatioAnnualFragment : V4App::Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        private MuscleRatioHistoryViewModel model;
        private AppCore core;
        private View view;
        private ImageButton btnAfter;
        private ImageButton btnBefore;
        private TextView txtDuration;
        private TextView lblBMIChangedTitle;
        private TextView lblBMIChangedValue;
        private TextView lblBMIRange;
        private TextView txtEmpty;
        private RelativeLayout rlEmpty;
        private ImageView imgBMIArrow;
        /// <summary>
        /// Handed to the chart by reference, so clearing or refilling it in OnDataUpdated changes
        /// what the chart draws when it is next invalidated.
        /// </summary>
        private List<MeasureValue> source = new List<MeasureValue>();
        private MuscleRatioLineChartView MuscleRatioLineChartView;
        private GestureDetector gestureDetector;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // model is left null when the context is not an IHistoryViewModelProvider or its model
            // is another type; the button and fling handlers check for null, but OnCreateView does
            // not.
            var provider = context as IHistoryViewModelProvider;
            if (provider != null)
            {
                this.model = provider.model as MuscleRatioHistoryViewModel;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.core = ApplicationCore.instance;

            view = inflater.Inflate(Resource.Layout.muscle_ratio_fragment_bmr_annual, container, false);
            this.btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
            this.btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
            this.txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);
            this.txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
            this.rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);

            this.lblBMIChangedTitle = view.FindViewById<TextView>(Resource.Id.textViewBMIChangedTitile);
            this.lblBMIChangedValue = view.FindViewById<TextView>(Resource.Id.textViewBMIChangedValue);
            this.lblBMIRange = view.FindViewById<TextView>(Resource.Id.textViewBMIRange);
            this.MuscleRatioLineChartView = this.view.FindViewById<MuscleRatioLineChartView>(Resource.Id.muscleRatioLineChartView);
            this.imgBMIArrow = view.FindViewById<ImageView>(Resource.Id.imageViewArrow);

            //swipe feature
            this.view.SetOnTouchListener(this);
            // Receives only what OnTouch forwards from the root view; the two must be set up
            // together for swipes to work.
            this.gestureDetector = new GestureDetector(this); ;

            lblBMIChangedTitle.Text = core.lang("MUSCLE_RATIO_CHANGED");

            // Both buttons only move the model's range, and the screen is redrawn when the model
            // raises DataUpdated.
            this.btnAfter.Click += (object sender, EventArgs e) =>
            {
                if (this.model == null)
                    return;
                this.model.next();
            };

            this.btnBefore.Click += (object sender, EventArgs e) =>
            {
                if (this.model == null)
                    return;
                this.model.previous();
            };

            // The handler is attached before thisYear() so it receives the update from this first
            // load, and DurationType is set first so thisYear() moves to a year-long range.
            this.model.DataUpdated += OnDataUpdated;
            this.model.DurationType = Duration.Year;
            this.model.thisYear();
            this.MuscleRatioLineChartView.Duration = this.model.DurationType;

            // Fills the screen at once from the model's current range and report and the current
            // source, without waiting for an update.
            this.updateView();

            return view;
        }

        public override void OnDestroyView()
        {
            // Nulling view is what the posted action in OnDataUpdated checks, so later queued
            // updates are skipped.
            this.view.Dispose();
            this.view = null;

            this.btnAfter.Dispose();
            this.btnAfter = null;

            this.btnBefore.Dispose();
            this.btnBefore = null;

            this.lblBMIChangedTitle.Dispose();
            this.lblBMIChangedTitle = null;

            this.lblBMIChangedValue.Dispose();
            this.lblBMIChangedValue = null;

            this.lblBMIRange.Dispose();
            this.lblBMIRange = null;

            // Pairs with the subscription in OnCreateView; without it the model would keep calling
            // into this fragment after its views are released.
            this.model.DataUpdated -= OnDataUpdated;
            base.OnDestroyView();
        }

        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            // The model may raise the event on another thread, so view work is posted to the UI
            // thread, and view is rechecked there because it may have been destroyed in between.
            this.Activity.RunOnUiThread(() =>
            {
                if (view == null) return;
                // source is emptied on every update and refilled only for "reload"; for any other
                // type the chart is drawn without points and the empty panel appears.
                this.source.Clear();
                if (e.UpdateType == "reload")
                {
                    // Locking on the model's list keeps other code holding the same lock from
                    // changing it during the copy; updateView runs inside the lock as well.
                    lock (this.model.values)
                    {
                        this.source.AddRange(this.model.values);
                        this.updateView();
                    }
                }
                else
                {
                    this.updateView();
                }

                // After a "clear" the emptied screen is drawn first and then the model is asked to
                // reload.
                if (e.UpdateType == "clear")
                {
                    this.model.reload();
                }
            });
        }

        private void updateView()
        {
            // Begin and End set the chart's time range even when source holds no points.
            this.txtDuration.Text = this.model.Duration;

            this.MuscleRatioLineChartView.Values = this.source;
            this.MuscleRatioLineChartView.setDateTimeRange(this.model.Begin, this.model.End);
            this.MuscleRatioLineChartView.Invalidate();

            // Without a report both labels read "--", the label background is #333333, resource id
            // 0 removes the arrow, and the 0 change leaves the arrow's margin unchanged.
            MuscleRatioReport repo = this.model.report;
            string empty = "--";

            // Only the magnitude is printed: a MuscleRatioChanges of 2.3 shows as 2.3 with the up
            // arrow and top margin 0, and -2.3 also shows as 2.3 but with the down arrow and top
            // margin 25.
            this.lblBMIChangedValue.Text = repo == null ? empty : AppCore.format(Math.Abs(repo.MuscleRatioChanges), "0.0"); ;
            this.lblBMIRange.Text = repo == null ? empty : this.getConditionText(repo.NewestCondition);

            this.lblBMIRange.SetBackgroundColor(Color.ParseColor(repo == null ? "#333333" : this.core.color(repo.NewestCondition)));
            this.imgBMIArrow.SetBackgroundResource(repo == null ? 0 : this.getIcon(repo.MuscleRatioChanges));
            this.setIconMargin(imgBMIArrow, repo == null ? 0 : repo.MuscleRatioChanges);

            // The empty panel follows source alone, so it is visible after any non-"reload" update
            // even if a report exists.
            this.rlEmpty.Visibility = this.source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            this.txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
        }

        /// <summary>
        /// Rising gives the up arrow, falling the down arrow, exactly zero gives 0 for no drawable,
        /// and NaN fails every comparison and returns -1.
        /// </summary>
        private int getIcon(double changeValue)
        {
            if (changeValue > 0)
                return Resource.Drawable.icon_arrow_up;
            else if (changeValue < 0)
                return Resource.Drawable.icon_arrow_down;
            else if (changeValue.Equals(0))
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Gives the same localized normal-status text for every condition.
        /// </summary>
        private string getConditionText(MuscleRatioCondition condition)
        {
            return core.lang("MUSCLE_RATIO_STATUS_NORMAL");
        }

        /// <summary>
        /// Casting requires margin-capable layout params on the arrow, or it throws. A negative
        /// change sets a 25 px top margin and a positive one sets 0; zero keeps whatever the
        /// previous call set, and writing LayoutParameters back applies the change.
        /// </summary>
        private void setIconMargin(ImageView imgArrow, double changeValue)
        {
            ViewGroup.MarginLayoutParams backUpParms = (ViewGroup.MarginLayoutParams)imgArrow.LayoutParameters;
            if (changeValue > 0)
            {
                backUpParms.TopMargin = 0;
            }
            if (changeValue < 0)
            {
                backUpParms.TopMargin = 25;
            }
            imgArrow.LayoutParameters = backUpParms;
        }

        #region Methods of swpie

        /// <summary>
        /// Flings are still recognised with false here, since OnTouch passes every event to the
        /// detector regardless of this result.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Flings starting less than 125 px from the top are ignored. Only horizontal travel
        /// counts: from x 300 to 150 the difference is 150 &gt; 100, a swipe to the left, so
        /// next(); from 300 to 450 it is -150 &lt; -100, so previous(); anything within 100 px does
        /// nothing, and the method always returns false.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            float start = e1.GetY();
            if (start < 125)
            {
                return false;
            }

            if ((e1.GetX() - e2.GetX()) > 100)
            {
                if (this.model == null)
                    return false;
                this.model.next();
            }
            else if ((e1.GetX() - e2.GetX()) < (-100))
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

        /// <summary>
        /// Returning true takes the whole touch sequence from its down event, so the move and up
        /// events that make up a fling keep reaching the detector.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            this.gestureDetector.OnTouchEvent(e);
            return true;
        }

        #endregion

    }
}
