/*
 * Draws a week of BMR values as a line chart, along with the absolute change, an up or down arrow,
 * a condition label and an empty-state message, all from the BMRHistoryViewModel supplied by the
 * hosting activity. OnCreateView binds the views, subscribes to DataUpdated, sets the week
 * duration and loads the current week. Buttons and horizontal flings call the model's next or
 * previous. Each update rebuilds the local source list, filling it from model.values only on
 * "reload", and redraws through updateView on the UI thread. OnDestroyView releases the views and
 * detaches the handler.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    public class BMRWeeklyFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// This snapshot of model.values is what the chart draws. Every update empties it, and only
        /// "reload" fills it again; any other update type leaves the chart blank and shows the
        /// empty message.
        /// </summary>
        List<MeasureValue> source = new List<MeasureValue>();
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

        private BMRLineChartView BMILineChartView;

        GestureDetector gestureDetector;

        public override void OnAttach(Android.Content.Context context)
        {
            base.OnAttach(context);
            if (context is IHistoryViewModelProvider)
            {
                // model stays null unless the context is a provider whose model is a
                // BMRHistoryViewModel. OnCreateView subscribes to it without checking, so the host
                // must provide one.
                this.model = (context as IHistoryViewModelProvider).model as BMRHistoryViewModel;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            this.core = ApplicationCore.instance;

            this.view = inflater.Inflate(Resource.Layout.fragment_bmr_weekly, container, false);

            btnAfter = this.view.FindViewById<ImageButton>(Resource.Id.btnAfter);
            btnBefore = this.view.FindViewById<ImageButton>(Resource.Id.btnBefore);
            txtDuration = this.view.FindViewById<TextView>(Resource.Id.txtDuration);
            txtEmpty = this.view.FindViewById<TextView>(Resource.Id.txtEmpty);
            rlEmpty = this.view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
            lblBMIChangedTitle = this.view.FindViewById<TextView>(Resource.Id.lblBMIChangedTitle);
            lblBMIChangedValue = this.view.FindViewById<TextView>(Resource.Id.lblBMIChangedValue);
            lblBMIRange = this.view.FindViewById<TextView>(Resource.Id.lblBMIRange);
            BMILineChartView = this.view.FindViewById<BMRLineChartView>(Resource.Id.viewLineChart);
            imgBMIArrow = this.view.FindViewById<ImageView>(Resource.Id.imgBMIArrow);

            this.view.SetOnTouchListener(this);
            this.gestureDetector = new GestureDetector(this);

            lblBMIChangedTitle.Text = this.core.lang("BMR_CHANGED");
            // Each button returns without effect while model is null.
            this.btnAfter.Click += (sender, e) => { if (model == null) { return; } this.model.next(); };
            this.btnBefore.Click += (sender, e) => { if (model == null) { return; } this.model.previous(); };
            // Subscribing before thisWeek() lets an update raised by that call reach the handler.
            // The direct updateView call afterwards fills the screen even if no update comes.
            this.model.DataUpdated += this.OnDataUpdated;
            this.model.DurationType = Duration.Week;
            this.model.thisWeek();
            this.BMILineChartView.Duration = this.model.DurationType;
            this.updateView();
            return this.view;
        }

        public override void OnDestroyView()
        {
            // Clearing view makes the view null check in OnDataUpdated drop any update that was
            // already queued on the UI thread.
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
            this.imgBMIArrow.Dispose();
            this.imgBMIArrow = null;
            this.model.DataUpdated -= this.OnDataUpdated;
            base.OnDestroyView();
        }

        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            this.Activity.RunOnUiThread(() =>
            {
                // Updates posted before OnDestroyView finished stop here instead of touching
                // disposed views.
                if (view == null) return;
                source.Clear();
                if (e.UpdateType == "reload")
                {
                    // Both the copy and the redraw happen while holding the lock on model.values,
                    // which shuts out other code that locks the same list.
                    lock (model.values)
                    {
                        source.AddRange(model.values);
                        this.updateView();
                    }
                }
                else
                {
                    this.updateView();
                }

                // A "clear" update is drawn first, then the model is told to reload.
                if (e.UpdateType == "clear")
                {
                    this.model.reload();
                }
            });
        }

        /// <summary>
        /// The chart gets source and the model's Begin to End range and is invalidated to redraw.
        /// Without a report, both labels read "--" over a fixed grey. With one, the change text
        /// drops the sign, while the arrow and its margin carry the direction.
        /// </summary>
        private void updateView()
        {
            this.txtDuration.Text = this.model.Duration;
            BMILineChartView.Values = this.source;
            this.BMILineChartView.setDateTimeRange(this.model.Begin, this.model.End);
            this.BMILineChartView.Invalidate();

            BMRReport report = this.model.report;
            String dash = "--";
            this.lblBMIChangedValue.Text = report == null ? dash : AppCore.format(Math.Abs(report.BMRChanges), string.Empty);
            this.lblBMIRange.Text = report == null ? dash : getConditionText(report.NewestCondition);
            String color = report == null ? "#333333" : this.core.color(report.NewestCondition);
            this.lblBMIRange.SetBackgroundColor(Android.Graphics.Color.ParseColor(color));


            // With no report, the icon is 0, which SetBackgroundResource takes as removing the
            // background, so no arrow shows. For example, a change of -12 gives the down arrow,
            // and setIconMargin then sets a top margin of 25.
            int icon = report == null ? 0 : getIcon(report.BMRChanges);
            this.imgBMIArrow.SetBackgroundResource(icon);
            // When there is no report, 0 is passed, which leaves the current margin unchanged.
            setIconMargin(this.imgBMIArrow, report == null ? 0 : report.BMRChanges);

            // Visibility of the empty panel follows only source's count.
            this.rlEmpty.Visibility = this.source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            this.txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
        }

        /// <summary>
        /// Returns the up arrow for a rise, the down arrow for a fall and 0 for no change. NaN
        /// matches none of these tests and yields -1.
        /// </summary>
        private int getIcon(double changeValue)
        {
            if (changeValue > 0)
                return Resource.Drawable.ic_arrow_point_to_up;
            else if (changeValue < 0)
                return Resource.Drawable.ic_arrow_point_to_down;
            else if (changeValue.Equals(0))
                return 0;
            return -1;
        }

        /// <summary>
        /// Every condition maps to the same localized string.
        /// </summary>
        private String getConditionText(BMRCondition condition)
        {
            return core.lang("BMI_STATUS_NORMAL");
        }

        /// <summary>
        /// Sets the top margin to 0 for a rise and to 25 pixels for a fall; for zero it is left as
        /// it was. The parameters are assigned back so the change takes effect in the layout.
        /// </summary>
        private void setIconMargin(ImageView imgArrow, double changeValue)
        {
            ViewGroup.MarginLayoutParams ml = (ViewGroup.MarginLayoutParams)imgArrow.LayoutParameters;
            if (changeValue > 0)
            {
                ml.TopMargin = 0;
            }

            if (changeValue < 0)
            {
                ml.TopMargin = 25;
            }

            imgArrow.LayoutParameters = ml;
        }

        #region IOnTouchListener implementation

        public bool OnDown(MotionEvent e)
        {
            return false;
        }
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // A fling whose first point lies within 125 px of the view's top is ignored.
            if (e1.GetY() < 125)
            {
                return false;
            }
            // The distance is start x minus end x: more than 100 means a leftward swipe, which
            // calls next, and less than -100 calls previous. The method always returns false.
            if (e1.GetX() - e2.GetX() > 100)
            {
                if (model == null) { return false; }
                this.model.next();
            }
            else if (e1.GetX() - e2.GetX() < -100)
            {
                if (model == null) { return false; }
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
        /// Every event is passed to the detector, and returning true keeps the later events of the
        /// gesture coming to this view, which fling detection depends on.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            this.gestureDetector.OnTouchEvent(e);
            return true;
        }
        #endregion
    }
}
