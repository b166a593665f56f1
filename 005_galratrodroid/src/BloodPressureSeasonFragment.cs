/*
 * Shows a three-month blood pressure summary: a line chart of readings, overall, morning, noon and
 * evening averages, and one average per month, each value colored by the core's classification.
 * The view model comes from the host Activity in OnAttach, is switched to season duration in
 * OnCreateView, and after that first draw the screen is redrawn from OnDataUpdated whenever the
 * model raises DataUpdated. The buttons and a horizontal fling both move the period by calling
 * model.previous or model.next. The source list is the fragment's own copy of the model's
 * readings, which feeds the chart and decides whether the empty panel shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    /// <summary>
    /// Touch events on the root view go to a GestureDetector, and only the fling callback acts on
    /// them; the other gesture callbacks do nothing.
    /// </summary>
    public class BloodPressureSeasonFragment : Android.Support.V4.App.Fragment,View.IOnTouchListener,Android.Views.GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Set in OnAttach only when the host implements IHistoryViewModelProvider and its model is
        /// a BPHistoryViewModel; otherwise it stays null, which the navigation handlers check
        /// before calling it.
        /// </summary>
        BPHistoryViewModel model;
        AppCore core;
        /// <summary>
        /// Root of the inflated layout; OnDestroyView sets it to null, and OnDataUpdated treats
        /// null as the sign that there is no view left to update.
        /// </summary>
        View view;
    
        ImageButton btnAfter;
        ImageButton btnBefore;

        TextView txtDuration;
        TextView txtMonthlySummaryHeader;

        TextView lblOverallTitle;
        TextView lblOverallSYS;
        TextView lblOverallDIA;
        TextView lblOverallUnit;

        TextView lblMorningTitle;
        TextView lblMorningSYS;
        TextView lblMorningDIA;
        TextView lblMorningUnit;

        TextView lblNoonTitle;
        TextView lblNoonSYS;
        TextView lblNoonDIA;
        TextView lblNoonUnit;

        TextView lblEveningTitle;
        TextView lblEveningSYS;
        TextView lblEveningDIA;
        TextView lblEveningUnit;

        TextView txtFirstMonthUnit;
        TextView txtSecondMonthUnit;
        TextView txtThirdMonthUnit;
        TextView txtFirstMonth;
        TextView txtMonth01SYS;
        TextView txtMonth01DIA;
        TextView txtSecondMonth;
        TextView txtMonth02SYS;
        TextView txtMonth02DIA;
        TextView txtThirdMonth;
        TextView txtMonth03SYS;
        TextView txtMonth03DIA;

        TextView txtEmpty;
        ScrollView scrollView;

        RelativeLayout rlEmpty;

        BPLineChartView BPLineChartView;

        /// <summary>
        /// Built over this fragment as listener and fed every touch from OnTouch.
        /// </summary>
        GestureDetector gestureDetector;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The `as` cast leaves model null when the provider's model is some other view model
            // type.
            if (context is IHistoryViewModelProvider)
                model = ((IHistoryViewModelProvider)context).model as BPHistoryViewModel;
        }
        /// <summary>
        /// Readings handed to the chart; its count alone decides between the empty panel and the
        /// scroll view. It is cleared on every update and refilled only for "reload" updates, so
        /// any other update type leaves it empty.
        /// </summary>
        List<MeasureValue> source = new List<MeasureValue>();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.core = ApplicationCore.instance;

            this.view = inflater.Inflate(Resource.Layout.blood_pressure_season, container, false);
      
            this.btnAfter = this.view.FindViewById<ImageButton>(Resource.Id.btnAfter);
            this.btnBefore = this.view.FindViewById<ImageButton>(Resource.Id.btnBefore);

            this.txtDuration = this.view.FindViewById<TextView>(Resource.Id.txtDuration);
            this.txtMonthlySummaryHeader = this.view.FindViewById<TextView>(Resource.Id.txtMonthlySummaryHeader);

            this.lblOverallTitle = this.view.FindViewById<TextView>(Resource.Id.lblOverallTitle);
            this.lblOverallSYS = this.view.FindViewById<TextView>(Resource.Id.lblOverallSYS);
            this.lblOverallDIA = this.view.FindViewById<TextView>(Resource.Id.lblOverallDIA);
            this.lblOverallUnit = this.view.FindViewById<TextView>(Resource.Id.lblOverallUnit);

            this.lblMorningTitle = this.view.FindViewById<TextView>(Resource.Id.lblMorningTitle);
            this.lblMorningSYS = this.view.FindViewById<TextView>(Resource.Id.lblMorningSYS);
            this.lblMorningDIA = this.view.FindViewById<TextView>(Resource.Id.lblMorningDIA);
            this.lblMorningUnit = this.view.FindViewById<TextView>(Resource.Id.lblMorningUnit);

            this.lblNoonTitle = this.view.FindViewById<TextView>(Resource.Id.lblNoonTitle);
            this.lblNoonSYS = this.view.FindViewById<TextView>(Resource.Id.lblNoonSYS);
            this.lblNoonDIA = this.view.FindViewById<TextView>(Resource.Id.lblNoonDIA);
            this.lblNoonUnit = this.view.FindViewById<TextView>(Resource.Id.lblNoonUnit);

            this.lblEveningTitle = this.view.FindViewById<TextView>(Resource.Id.lblEveningTitle);
            this.lblEveningSYS = this.view.FindViewById<TextView>(Resource.Id.lblEveningSYS);
            this.lblEveningDIA = this.view.FindViewById<TextView>(Resource.Id.lblEveningDIA);
            this.lblEveningUnit = this.view.FindViewById<TextView>(Resource.Id.lblEveningUnit);

            this.txtFirstMonth = this.view.FindViewById<TextView>(Resource.Id.txtFirstMonth);
            this.txtMonth01SYS = this.view.FindViewById<TextView>(Resource.Id.txtMonth01SYS);
            this.txtMonth01DIA = this.view.FindViewById<TextView>(Resource.Id.txtMonth01DIA);
            this.txtFirstMonthUnit = this.view.FindViewById<TextView>(Resource.Id.txtFirstMonthUnit);

            this.txtSecondMonth = this.view.FindViewById<TextView>(Resource.Id.txtSecondMonth);
            this.txtMonth02SYS = this.view.FindViewById<TextView>(Resource.Id.txtMonth02SYS);
            this.txtMonth02DIA = this.view.FindViewById<TextView>(Resource.Id.txtMonth02DIA);
            this.txtSecondMonthUnit = this.view.FindViewById<TextView>(Resource.Id.txtSecondMonthUnit);

            this.txtThirdMonth = this.view.FindViewById<TextView>(Resource.Id.txtThirdMonth);
            this.txtMonth03SYS = this.view.FindViewById<TextView>(Resource.Id.txtMonth03SYS);
            this.txtMonth03DIA = this.view.FindViewById<TextView>(Resource.Id.txtMonth03DIA);
            this.txtThirdMonthUnit = this.view.FindViewById<TextView>(Resource.Id.txtThirdMonthUnit);

            this.BPLineChartView = this.view.FindViewById<BPLineChartView>(Resource.Id.BPLineChartView);

            this.txtEmpty = this.view.FindViewById<TextView>(Resource.Id.txtEmpty);
            this.rlEmpty = this.view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
            this.scrollView = this.view.FindViewById<ScrollView>(Resource.Id.scrollView);
            // OnTouch returns true, so the root view consumes every touch sequence and the
            // detector sees each one from down to up.
            this.view.SetOnTouchListener(this);
            this.gestureDetector = new GestureDetector(this);

            // Both navigation paths do nothing without a model; redrawing after the move relies on
            // the model raising DataUpdated.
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

            // Titles come from the core's localized strings, while the unit labels are the fixed
            // text "mmHg".
            this.txtMonthlySummaryHeader.Text = core.lang("MONTH_AVERAGE_VALUE");

            this.lblOverallTitle.Text = core.lang("AVERAGE_VALUE");
            this.lblOverallUnit.Text = "mmHg";

            this.lblMorningTitle.Text = core.lang("MORNING");
            this.lblMorningUnit.Text = "mmHg";

            this.lblNoonTitle.Text = core.lang("NOON");
            this.lblNoonUnit.Text = "mmHg";

            this.lblEveningTitle.Text = core.lang("EVENING");
            this.lblEveningUnit.Text = "mmHg";

            this.txtFirstMonthUnit.Text = "mmHg";
            this.txtSecondMonthUnit.Text = "mmHg";
            this.txtThirdMonthUnit.Text = "mmHg";

            // Subscribing before thisSeason means any DataUpdated raised while the season is
            // selected already reaches OnDataUpdated; DurationType is set first so thisSeason
            // works with season duration.
            this.model.DataUpdated += this.OnDataUpdated;
            this.model.DurationType = Duration.Season;
            this.model.thisSeason();

            // The chart reads the duration from the model after it has been set to Season.
            this.BPLineChartView.Duration = this.model.DurationType;

            // First draw, from whatever source holds now, which is empty unless an update has
            // already refilled it.
            this.updateView();

            return view;
        }

        /// <summary>
        /// Disposes the managed wrappers of the buttons, the duration text, the month views and the
        /// root view and drops the references, then unsubscribes from the model.
        /// </summary>
        public override void OnDestroyView()
        {
            this.btnAfter.Dispose();
            this.btnAfter = null;
            this.btnBefore.Dispose();
            this.btnBefore = null;
            this.txtDuration.Dispose();
            this.txtDuration = null;
            this.txtFirstMonth.Dispose();
            this.txtFirstMonth = null;
            this.txtSecondMonth.Dispose();
            this.txtSecondMonth = null;
            this.txtThirdMonth.Dispose();
            this.txtThirdMonth = null;
            this.txtMonth01SYS.Dispose();
            this.txtMonth01SYS = null;
            this.txtMonth01DIA.Dispose();
            this.txtMonth01DIA = null;
            this.txtMonth02SYS.Dispose();
            this.txtMonth02SYS = null;
            this.txtMonth02DIA.Dispose();
            this.txtMonth02DIA = null;
            this.txtMonth03SYS.Dispose();
            this.txtMonth03SYS = null;
            this.txtMonth03DIA.Dispose();
            this.txtMonth03DIA = null;
            // With view null, any OnDataUpdated callback already queued on the UI thread returns
            // at its null check.
            this.view.Dispose();
            this.view = null;

            // Detaching the handler stops the model from calling into this fragment and from
            // keeping it reachable after the view is gone.
            this.model.DataUpdated -= this.OnDataUpdated;
            base.OnDestroyView();
        }

        /// <summary>
        /// Model updates may arrive off the UI thread, so all view work is marshalled onto it.
        /// Updates that arrive with no attached Activity, or after the view is gone, are dropped.
        /// </summary>
        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            // Activity is read before posting because it is null when the fragment is detached,
            // and there is then no UI thread to post to.
            var activity = Activity;
            if (activity == null) return;
            activity.RunOnUiThread(() =>
            {
                // Checked again inside the posted action because it may run after OnDestroyView
                // has cleared the view.
                if (this.view == null) return;
                source.Clear();
                // Only "reload" copies the model's readings; locking model.values keeps the copy
                // consistent with any writer that locks the same list.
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

                // For "clear" the empty state is drawn first, from the now empty source, and then
                // the model is asked to reload.
                if (e.UpdateType == "clear")
                {
                    model.reload();
                }
            });
        }
        /// <summary>
        /// Redraws everything from the model and source; it needs a non-null model and bound views,
        /// which hold between OnCreateView and OnDestroyView.
        /// </summary>
        private void updateView()
        {
            this.txtDuration.Text = this.model.Duration;
            this.BPLineChartView.Values = source;
            this.BPLineChartView.setDateTimeRange(this.model.Begin, this.model.End);
            this.BPLineChartView.Invalidate();

            // With no report every summary value shows "--" in the dark gray emptyColor.
            BloodPressureReport r = this.model.report;
            string empty = "--";
            string formatString = "0";
            // Every color string passed to setTextView must be one Color.ParseColor accepts.
            string emptyColor = "#333333";

            // checkBPSYS and checkBPDIA classify the average, and core.color turns that class into
            // the color string parsed in setTextView.
            setTextView(lblOverallSYS, r == null ? empty : AppCore.format(r.Overall.AverageSYS, formatString), r == null ? emptyColor : core.color(core.checkBPSYS(r.Overall.AverageSYS)));
            setTextView(lblOverallDIA, r == null ? empty : AppCore.format(r.Overall.AverageDIA, formatString), r == null ? emptyColor : core.color(core.checkBPDIA(r.Overall.AverageDIA)));

            setTextView(lblMorningSYS, r == null ? empty : AppCore.format(r.Morning.AverageSYS, formatString), r == null ? emptyColor : core.color(core.checkBPSYS(r.Morning.AverageSYS)));
            setTextView(lblMorningDIA, r == null ? empty : AppCore.format(r.Morning.AverageDIA, formatString), r == null ? emptyColor : core.color(core.checkBPDIA(r.Morning.AverageDIA)));

            setTextView(lblNoonSYS, r == null ? empty : AppCore.format(r.Noon.AverageSYS, formatString), r == null ? emptyColor : core.color(core.checkBPSYS(r.Noon.AverageSYS)));
            setTextView(lblNoonDIA, r == null ? empty : AppCore.format(r.Noon.AverageDIA, formatString), r == null ? emptyColor : core.color(core.checkBPDIA(r.Noon.AverageDIA)));

            setTextView(lblEveningSYS, r == null ? empty : AppCore.format(r.Evening.AverageSYS, formatString), r == null ? emptyColor : core.color(core.checkBPSYS(r.Evening.AverageSYS)));
            setTextView(lblEveningDIA, r == null ? empty : AppCore.format(r.Evening.AverageDIA, formatString), r == null ? emptyColor : core.color(core.checkBPDIA(r.Evening.AverageDIA)));

            // The three month numbers come from Begin and roll over the year: a Begin in November
            // gives 11, 12 and 1.
            var firstMonth = this.model.Begin.Month;
            var secondMonth = this.model.Begin.AddMonths(1).Month;
            var thirdMonth = this.model.Begin.AddMonths(2).Month;

            // Each label is the month number followed by the localized month suffix, for example
            // 11 plus the "MONTH" text.
            this.txtFirstMonth.Text = firstMonth + core.lang("MONTH");
            this.txtSecondMonth.Text = secondMonth + core.lang("MONTH");
            this.txtThirdMonth.Text = thirdMonth + core.lang("MONTH");

            if (r != null)
            {
                // Summaries are matched on month number only, not year; a month with no summary
                // shows "--" in emptyColor.
                BloodPressureMonthlySummary sum = r.Monthly.FirstOrDefault(m => m.Month.Equals(firstMonth));
                BloodPressureMonthlySummary sum2 = r.Monthly.FirstOrDefault(m => m.Month.Equals(secondMonth));
                BloodPressureMonthlySummary sum3 = r.Monthly.FirstOrDefault(m => m.Month.Equals(thirdMonth));

                setTextView(txtMonth01SYS, sum == null ? empty : AppCore.format(sum.AverageSYS, formatString), sum == null ? emptyColor : core.color(core.checkBPSYS(sum.AverageSYS)));
                setTextView(txtMonth01DIA, sum == null ? empty : AppCore.format(sum.AverageDIA, formatString), sum == null ? emptyColor : core.color(core.checkBPDIA(sum.AverageDIA)));

                setTextView(txtMonth02SYS, sum2 == null ? empty : AppCore.format(sum2.AverageSYS, formatString), sum2 == null ? emptyColor : core.color(core.checkBPSYS(sum2.AverageSYS)));
                setTextView(txtMonth02DIA, sum2 == null ? empty : AppCore.format(sum2.AverageDIA, formatString), sum2 == null ? emptyColor : core.color(core.checkBPDIA(sum2.AverageDIA)));

                setTextView(txtMonth03SYS, sum3 == null ? empty : AppCore.format(sum3.AverageSYS, formatString), sum3 == null ? emptyColor : core.color(core.checkBPSYS(sum3.AverageSYS)));
                setTextView(txtMonth03DIA, sum3 == null ? empty : AppCore.format(sum3.AverageDIA, formatString), sum3 == null ? emptyColor : core.color(core.checkBPDIA(sum3.AverageDIA)));
            }
            else
            {
                setTextView(txtMonth01SYS, empty, emptyColor);
                setTextView(txtMonth01DIA, empty, emptyColor);
                setTextView(txtMonth02SYS, empty, emptyColor);
                setTextView(txtMonth02DIA, empty, emptyColor);
                setTextView(txtMonth03SYS, empty, emptyColor);
                setTextView(txtMonth03DIA, empty, emptyColor);
            }
            // The choice between the empty panel and the scroll view depends on source alone, so a
            // report present with an empty source is still hidden.
            this.rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            this.scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

            this.txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
        }
        /// <summary>
        /// Color.ParseColor throws on a string it cannot parse, so color must be a valid color
        /// string.
        /// </summary>
        private void setTextView(TextView text, string value, string color)
        {
            text.Text = value;
            text.SetTextColor(Color.ParseColor(color));
        }
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// A horizontal fling of more than 100 pixels changes the period, and one starting in the
        /// top 125 pixels is ignored. For example, e1.X=400 and e2.X=250 gives 150 &gt; 100, a
        /// leftward swipe, so next is called; e1.X=250 and e2.X=400 gives -150 &lt; -100, so
        /// previous is called. Shorter flings do nothing, and false is returned in every case.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1.GetY() < 125)
                return false;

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
        /// Every event goes to the detector so it can recognize flings, and returning true keeps
        /// the rest of the touch sequence coming to this view.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);
            return true;
        }
    }
}
