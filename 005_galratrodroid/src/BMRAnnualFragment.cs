/*
 * Shows a year of BMR readings as a line chart, with the size and direction of the change and a
 * condition label, and moves between years through two buttons or a horizontal swipe. The host
 * activity supplies the BMRHistoryViewModel in OnAttach, so OnAttach must run before OnCreateView,
 * which subscribes to DataUpdated, selects Duration.Year and asks for the current year. Each
 * DataUpdated event is posted to the UI thread, copies the model's values into source on a
 * "reload" and redraws through updateView. OnDestroyView releases the views and unsubscribes, and
 * the handler's null check on view drops events that arrive after that.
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
    /// Implements both listener interfaces so the root view can pass its touches to a
    /// GestureDetector that calls back into this same object.
    /// </summary>
    public class BMRAnnualFragment : V4App::Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        private BMRHistoryViewModel model;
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
        /// The chart is handed this same list instance, so clearing or refilling it changes what
        /// the chart draws on its next redraw.
        /// </summary>
        private List<MeasureValue> source = new List<MeasureValue>();
        private BMRLineChartView BMILineChartView;
        private GestureDetector gestureDetector;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // When the context is not an IHistoryViewModelProvider, or its model is not a
            // BMRHistoryViewModel, model stays null; the button and fling handlers check for that,
            // but OnCreateView uses model without a check.
            var provider = context as IHistoryViewModelProvider;
            if (provider != null)
            {
                this.model = provider.model as BMRHistoryViewModel;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.core = ApplicationCore.instance;

            view = inflater.Inflate(Resource.Layout.fragment_bmr_annual, container, false);
            this.btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
            this.btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
            this.txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);
            this.txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
            this.rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);

            this.lblBMIChangedTitle = view.FindViewById<TextView>(Resource.Id.textViewBMIChangedTitile);
            this.lblBMIChangedValue = view.FindViewById<TextView>(Resource.Id.textViewBMIChangedValue);
            this.lblBMIRange = view.FindViewById<TextView>(Resource.Id.textViewBMIRange);
            this.BMILineChartView = this.view.FindViewById<BMRLineChartView>(Resource.Id.bmrLineChartView);
            this.imgBMIArrow = view.FindViewById<ImageView>(Resource.Id.imageViewArrow);

            //swipe feature
            this.view.SetOnTouchListener(this);
            // The detector only sees the events that OnTouch forwards, so the root view's touch
            // listener and this detector work as a pair; flings are handled in OnFling.
            this.gestureDetector = new GestureDetector(this); ;

            lblBMIChangedTitle.Text = core.lang("BMR_CHANGED");

            // The buttons only ask the model to move its range; the screen changes when the model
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

            // Subscribing before thisYear() lets the handler receive the update that this first
            // load raises, and DurationType is set first so thisYear() works on a year-long range.
            this.model.DataUpdated += OnDataUpdated;
            this.model.DurationType = Duration.Year;
            this.model.thisYear();
            this.BMILineChartView.Duration = this.model.DurationType;

            // Draws the screen at once from whatever the model and source already hold, before any
            // DataUpdated arrives.
            this.updateView();

            return view;
        }

        public override void OnDestroyView()
        {
            // OnDataUpdated checks view for null, so actions already queued on the UI thread do
            // nothing after this point.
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

            // Must match the subscription made in OnCreateView, or the model keeps calling into a
            // fragment whose views are gone.
            this.model.DataUpdated -= OnDataUpdated;
            base.OnDestroyView();
        }

        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            // The event may be raised off the UI thread, so all view work is posted to it; view is
            // checked inside the posted action because the view can be destroyed between posting
            // and running.
            this.Activity.RunOnUiThread(() =>
            {
                if (view == null) return;
                // Every update type starts from an empty source and only "reload" refills it, so
                // any other type redraws the chart with no points and shows the empty panel.
                this.source.Clear();
                if (e.UpdateType == "reload")
                {
                    // The copy is taken under a lock on the model's list, so other code holding
                    // the same lock cannot change the list while it is copied; updateView also
                    // runs inside the lock.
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

                // A "clear" first shows the emptied screen and then asks the model to reload its
                // values.
                if (e.UpdateType == "clear")
                {
                    this.model.reload();
                }
            });
        }

        private void updateView()
        {
            // Begin and End fix the chart's time range even when source has no points.
            this.txtDuration.Text = this.model.Duration;

            this.BMILineChartView.Values = this.source;
            this.BMILineChartView.setDateTimeRange(this.model.Begin, this.model.End);
            this.BMILineChartView.Invalidate();

            // With no report both labels show "--", the label background is #333333, resource id 0
            // clears the arrow, and a change of 0 leaves the arrow's top margin as it was.
            BMRReport repo = this.model.report;
            string empty = "--";

            // Size and direction are shown apart: a BMRChanges of -1.5 is shown as 1.5 through
            // Math.Abs, while its sign makes getIcon pick the down arrow and setIconMargin a top
            // margin of 25.
            this.lblBMIChangedValue.Text = repo == null ? empty : AppCore.format(Math.Abs(repo.BMRChanges), "0.0");
            this.lblBMIRange.Text = repo == null ? empty : this.getConditionText(repo.NewestCondition);

            this.lblBMIRange.SetBackgroundColor(Color.ParseColor(repo == null ? "#333333" : this.core.color(repo.NewestCondition)));
            this.imgBMIArrow.SetBackgroundResource(repo == null ? 0 : this.getIcon(repo.BMRChanges));
            this.setIconMargin(imgBMIArrow, repo == null ? 0 : repo.BMRChanges);

            // The empty panel depends only on source, so it shows after every non-"reload" update
            // even when a report exists.
            this.rlEmpty.Visibility = this.source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            this.txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
        }

        /// <summary>
        /// Positive gives the up arrow, negative the down arrow, exactly zero gives 0 (no
        /// drawable), and NaN, which fails every comparison, falls through to -1.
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
        /// Returns the same localized normal-status text for every condition passed in.
        /// </summary>
        private string getConditionText(BMRCondition condition)
        {
            return core.lang("BMR_STATUS_NORMAL");
        }

        /// <summary>
        /// The cast requires the arrow's layout params to be MarginLayoutParams, otherwise it
        /// throws. A falling value sets a 25 px top margin and a rising one sets 0; a zero change
        /// keeps the margin from the previous call, and assigning LayoutParameters back makes the
        /// new margin take effect.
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
        /// Returning false does not stop flings from being detected, because OnTouch hands every
        /// event to the detector whatever this returns.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Touches that start less than 125 px from the top are ignored. The horizontal distance
        /// decides the step: starting at x 400 and ending at 250 gives 150 &gt; 100, a leftward
        /// swipe, so next(); ending at 550 gives -150 &lt; -100, so previous(); shorter swipes do
        /// nothing, and the result is always false.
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
        /// Returning true claims the touch sequence from its down event, so the view keeps
        /// receiving the move and up events the detector needs to recognise a fling.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            this.gestureDetector.OnTouchEvent(e);
            return true;
        }

        #endregion

    }
}
