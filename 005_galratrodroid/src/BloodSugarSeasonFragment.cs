/*
 * Shows seasonal blood sugar averages for one owner as a line chart and a list whose first row is
 * the season summary and whose later rows are per-month averages. A view model taken from the host
 * activity supplies the values, the season range and the report, and its DataUpdated event
 * refreshes the fragment on the UI thread. Three segmented buttons choose before-meal, after-meal
 * or other time slots, and updateView rebuilds the row list for that choice whenever data or the
 * tab changes. Arrow buttons and horizontal swipes step the model to the next or previous season.
 * Tapping a month row toggles its expanded detail, and that state is kept in a flag list that
 * updateView resets.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Widget;
using Android.App;
using Android.Content;
using galratro.domain;
using galratro.application;
using Android.Views;
using Android.Support.V4.App;
using Android.Graphics;

namespace galratro.droid
{
    public class BloodSugarSeasonFragment : Android.Support.V4.App.Fragment , View.IOnTouchListener , GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// These three strings are only compared with one another, as the value of tabSelectedIndex
        /// and in switch cases. The selected one is also passed as the check key when the overall
        /// average is coloured.
        /// </summary>
        private const string BEFORE_MEAL = "BEFORE_METAL";
        private const string AFTER_MEAL = "AFTER_METAL";
        private const string OTHER = "OTHER";
        /// <summary>
        /// Holds one of the three constants above. It decides which averages updateView copies into
        /// reports and which panel ItemViewBinding shows.
        /// </summary>
        private String tabSelectedIndex;
        private View view;
        private BGHistoryViewModel model;
        private ImageButton btnAfter;
        private ImageButton btnBefore;
        private ListView lvReports;
        /// <summary>
        /// Raw measurements for the chart. It is refilled only on a reload update, and its count
        /// decides whether the empty panel or the list is shown.
        /// </summary>
        List<MeasureValue> source = new List<MeasureValue>();
        MeasureValueListAdapter<BloodSugarReportItem> adapter;
        private TextView txtDuration;
        private TextView txtEmpty;
        private RelativeLayout rlListView;
        private RelativeLayout rlEmpty;
        private BGLineChartView cvHistory;
        /// <summary>
        /// Rows for the list adapter. updateView clears and refills this list and then notifies the
        /// adapter, which was constructed with it.
        /// </summary>
        IList<BloodSugarReportItem> reports;
        private Button btnBeforeMeal;
        private Button btnAfterMeal;
        private Button btnOtherTime;
        private AppCore core;
        private GestureDetector gestureDetector;
        /// <summary>
        /// Expanded state of the month rows, indexed by list position minus one because position 0
        /// is the summary row. updateView replaces it with three false flags, so every refresh
        /// collapses all month rows.
        /// </summary>
        List<bool> lstIsMonthTitleOpened;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The model is taken only when the host implements IHistoryViewModelProvider, and it
            // is cast to the blood sugar kind. Otherwise it stays null, which the arrow and fling
            // handlers check for.
            if (context is IHistoryViewModelProvider)
            {
                model = (BGHistoryViewModel)(context as IHistoryViewModelProvider).model;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            core = ApplicationCore.instance;
            reports = new List<BloodSugarReportItem>();
            tabSelectedIndex = BEFORE_MEAL;
            view = inflater.Inflate(Resource.Layout.BloodSugarSeasonFragment, container, false);
            btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
            btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
            txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);
            txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
            rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
            rlListView = view.FindViewById<RelativeLayout>(Resource.Id.rlListView);
            lvReports = view.FindViewById<ListView>(Resource.Id.lvReports);
            cvHistory = view.FindViewById<BGLineChartView>(Resource.Id.cvHistory);
            btnBeforeMeal = view.FindViewById<Button>(Resource.Id.btnBeforeMeal);
            btnAfterMeal = view.FindViewById<Button>(Resource.Id.btnAfterMeal);
            btnOtherTime = view.FindViewById<Button>(Resource.Id.btnOtherTime);

            // Touches on the root view go to OnTouch, which feeds this gesture detector so that
            // OnFling can page through seasons.
            view.SetOnTouchListener(this);
            gestureDetector = new GestureDetector(this);

            btnAfter.Click += delegate {
                if (model == null)
                {
                    return;
                }
                model.next();
            };
            btnBefore.Click += delegate {
                if (model == null)
                {
                    return;
                }
                model.previous();
            };

            {
                // The initial segment styling matches the before-meal default set above.
                active(btnBeforeMeal);
                deactive(btnAfterMeal);
                deactive(btnOtherTime);
            }

            btnBeforeMeal.Text = core.lang("BEFORE_MEAL");
            btnAfterMeal.Text = core.lang("AFTER_MEAL");
            btnOtherTime.Text = core.lang("OTHER_TIMESLOT");

            // Each segment handler restyles all three buttons so that exactly one looks selected.
            // It then stores its tab and rebuilds the rows.
            btnBeforeMeal.Click += delegate {
                active(btnBeforeMeal);
                deactive(btnAfterMeal);
                deactive(btnOtherTime);
                tabSelectedIndex = BEFORE_MEAL;
                updateView();
            };
            btnAfterMeal.Click += delegate {
                deactive(btnBeforeMeal);
                active(btnAfterMeal);
                deactive(btnOtherTime);
                tabSelectedIndex = AFTER_MEAL;
                updateView();
            };
            btnOtherTime.Click += delegate {
                deactive(btnBeforeMeal);
                deactive(btnAfterMeal);
                active(btnOtherTime);
                tabSelectedIndex = OTHER;
                updateView();
            };

            // Rows are drawn by ItemViewBinding. A tap passes the tapped row's view and position
            // to setDeatailOpenOrClose.
            adapter = new MeasureValueListAdapter<BloodSugarReportItem>(Activity, reports, Resource.Layout.TimeSlotSummaryItem, ItemViewBinding);
            lvReports.Adapter = adapter;
            lvReports.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e) {
                setDeatailOpenOrClose(e.View, e.Position);
            };

            // Subscribing before thisSeason means that any DataUpdated raised while the season is
            // being selected is handled.
            model.DataUpdated += OnDataUpdated;
            model.DurationType = Duration.Season;
            model.thisSeason();

            // The chart gets its owner, duration and range here. updateView refreshes the range
            // and the values on each later change.
            cvHistory.Owner = model.Owner;
            cvHistory.Duration = model.DurationType;
            cvHistory.setDateTimeRange(model.Begin, model.End);

            // This first call also creates lstIsMonthTitleOpened, which ItemViewBinding needs for
            // month rows.
            updateView();
            return view;
        }

        public override void OnDestroyView()
        {
            // Releases the views and the adapter and clears the rows. Setting view to null makes a
            // late OnDataUpdated callback return early, and unsubscribing stops further callbacks
            // from the model.
            btnAfter.Dispose();
            btnAfter = null;
            btnBefore.Dispose();
            btnBefore = null;
            txtDuration.Dispose();
            txtDuration = null;
            lvReports.Dispose();
            lvReports = null;
            adapter.Dispose();
            adapter = null;
            view.Dispose();
            view = null;
            reports.Clear();
            reports = null;
            model.DataUpdated -= OnDataUpdated;
            base.OnDestroyView();
        }

        /// <summary>
        /// Binds one row. Month 0 marks the summary row, which is always shown expanded with no
        /// title or divider, while other rows follow their stored open flag. The non-other tabs
        /// show overall, breakfast, lunch and dinner in colours that checkBG picks for each slot
        /// key. The other tab reuses Overall, Breakfast and Lunch for the values labelled by the
        /// EMPTY_AVERAGE, OTHER_AVERAGE and BEFORESLEEP_AVERAGE texts.
        /// </summary>
        void ItemViewBinding(View v, object value, int position)
        {
            BloodSugarReportItem report = (BloodSugarReportItem)value;
            TextView title = v.FindViewById<TextView>(Resource.Id.monthlyTitle);
            TextView tvDeatilTitle = v.FindViewById<TextView>(Resource.Id.deatilTitle);
            View divider = v.FindViewById<View>(Resource.Id.divider);
            LinearLayout headLayout = v.FindViewById<LinearLayout>(Resource.Id.headLayout);
            LinearLayout llSummary = v.FindViewById<LinearLayout>(Resource.Id.llSummary);
            LinearLayout llAverageSummary = v.FindViewById<LinearLayout>(Resource.Id.llAverageSummary);

            // IndexOf finds this exact row object, because BloodSugarReportItem does not override
            // equality. For example, the second month row gives 2, which changeMonthOpen reads as
            // flag 1.
            int position1 = reports.IndexOf(report);
            if (report.Month.Equals(0))
            {
                title.Visibility = ViewStates.Gone;
                headLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                changeMonthOpen(position1, title, tvDeatilTitle, headLayout);
            }
            // Month is a double, so month 3 formats as "3" followed by the localised suffix. The
            // summary row builds the same text but hides both title views.
            string monthTitle = $"{report.Month}{core.lang("MONTH_AVERAGE")}";
            title.Text = monthTitle;
            tvDeatilTitle.Text = monthTitle;

            tvDeatilTitle.Visibility = report.Month.Equals(0) ? ViewStates.Gone : ViewStates.Visible;
            headLayout.Background = report.Month.Equals(0) ? null : headLayout.Background;
            divider.Visibility = report.Month.Equals(0) ? ViewStates.Gone : ViewStates.Visible;
            // Only one of the two summary panels is visible, chosen by whether the other tab is
            // selected.
            llSummary.Visibility = tabSelectedIndex == OTHER ? ViewStates.Gone : ViewStates.Visible;
            llAverageSummary.Visibility = tabSelectedIndex == OTHER ? ViewStates.Visible : ViewStates.Gone;

            if (tabSelectedIndex != OTHER)
            {
                TextView txtOverallValueTitle = v.FindViewById<TextView>(Resource.Id.txtOverallValueTitle);
                TextView txtOverallScoreValue = v.FindViewById<TextView>(Resource.Id.txtOverallScoreValue);

                TextView txtBreakfastTitle = v.FindViewById<TextView>(Resource.Id.txtBreakfastTitle);
                TextView txtBreakfastValue = v.FindViewById<TextView>(Resource.Id.txtBreakfastValue);

                TextView txtLunchTitle = v.FindViewById<TextView>(Resource.Id.txtLunchTitle);
                TextView txtLunchValue = v.FindViewById<TextView>(Resource.Id.txtLunchValue);

                TextView txtDinnerTitle = v.FindViewById<TextView>(Resource.Id.txtDinnerTitle);
                TextView txtDinnerValue = v.FindViewById<TextView>(Resource.Id.txtDinnerValue);

                TextView txtlOverallUnit = v.FindViewById<TextView>(Resource.Id.txtlOverallUnit);
                TextView txtlBreakfastUnit = v.FindViewById<TextView>(Resource.Id.txtlBreakfastUnit);
                TextView txtlLunchUnit = v.FindViewById<TextView>(Resource.Id.txtlLunchUnit);
                TextView txtDinnerUnit = v.FindViewById<TextView>(Resource.Id.txtDinnerUnit);

                txtOverallValueTitle.Text = core.lang("AVERAGE_VALUE");
                txtOverallScoreValue.Text = BloodSugar.DoubleToString(report.Overall);
                // Overall is checked with the tab's own constant as key, while the three meals use
                // the slot keys from getTimeSlot.
                txtOverallScoreValue.SetTextColor(Color.ParseColor(core.color(core.checkBG(report.Overall, tabSelectedIndex, model.Owner))));
                txtBreakfastTitle.Text = core.lang("BREAKFAST");
                txtBreakfastValue.Text = BloodSugar.DoubleToString(report.Breakfast);
                // getTimeSlot is only reached here for the before-meal and after-meal tabs, so its
                // three entries map to breakfast, lunch and dinner in that order.
                String[] logicKeys = getTimeSlot();
                txtBreakfastValue.SetTextColor(Color.ParseColor(core.color(core.checkBG(report.Breakfast,logicKeys[0], model.Owner))));
                txtLunchTitle.Text = core.lang("LUNCH");
                txtLunchValue.Text = BloodSugar.DoubleToString(report.Lunch);
                txtLunchValue.SetTextColor(Color.ParseColor(core.color(core.checkBG(report.Lunch, logicKeys[1], model.Owner))));
                txtDinnerTitle.Text = core.lang("DINNER");
                txtDinnerValue.Text = BloodSugar.DoubleToString(report.Dinner);
                txtDinnerValue.SetTextColor(Color.ParseColor(core.color(core.checkBG(report.Dinner, logicKeys[2], model.Owner))));

                txtlOverallUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
                txtlBreakfastUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
                txtlLunchUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
                txtDinnerUnit.Text = core.lang("BLOOD_SUGAR_UNIT");

            }
            else
            {
                TextView txtEmptyTitle = v.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                TextView txtEmptyValue = v.FindViewById<TextView>(Resource.Id.txtEmptyValue);

                TextView txtOtherTitle = v.FindViewById<TextView>(Resource.Id.txtOtherTitle);
                TextView txtOtherValue = v.FindViewById<TextView>(Resource.Id.txtOtherValue);

                TextView txtBeforesleepTitle = v.FindViewById<TextView>(Resource.Id.txtBeforesleepTitle);
                TextView txtBeforesleepValue = v.FindViewById<TextView>(Resource.Id.txtBeforesleepValue);

                TextView txtOherUnit = v.FindViewById<TextView>(Resource.Id.txtOherUnit);
                TextView txtEmptyUnit = v.FindViewById<TextView>(Resource.Id.txtEmptyUnit);
                TextView txtBeforesleepUnit = v.FindViewById<TextView>(Resource.Id.txtBeforesleepUnit);

                txtEmptyTitle.Text = core.lang("EMPTY_AVERAGE");
                txtEmptyValue.Text = BloodSugar.DoubleToString(report.Overall);
                // Fixed keys are used here instead of getTimeSlot, and a third key covers the
                // before-sleep value held in Lunch.
                txtEmptyValue.SetTextColor(Color.ParseColor(core.color(core.checkBG(report.Overall, "AC0", model.Owner))));
                
                txtOtherTitle.Text = core.lang("OTHER_AVERAGE");
                txtOtherValue.Text = BloodSugar.DoubleToString(report.Breakfast);
                txtOtherValue.SetTextColor(Color.ParseColor(core.color(core.checkBG(report.Breakfast, "PRN", model.Owner))));

                txtBeforesleepTitle.Text = core.lang("BEFORESLEEP_AVERAGE");
                txtBeforesleepValue.Text = BloodSugar.DoubleToString(report.Lunch);
                txtBeforesleepValue.SetTextColor(Color.ParseColor(core.color(core.checkBG(report.Lunch, "HS", model.Owner))));

                txtEmptyUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
                txtOherUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
                txtBeforesleepUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            }

        }

        /// <summary>
        /// An open month shows its detail layout and hides the collapsed title, and a closed month
        /// does the reverse. index must be at least 1 and within the flag list, so the summary row
        /// is never passed in.
        /// </summary>
        private void changeMonthOpen(int index, TextView btnTitle, TextView btnDetailTitle, LinearLayout llDetail)
        {
            btnTitle.Visibility = lstIsMonthTitleOpened[index - 1] ? ViewStates.Gone : ViewStates.Visible;
            llDetail.Visibility = lstIsMonthTitleOpened[index - 1] ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Model events may arrive off the UI thread, so all the work is posted to it. source is
        /// emptied on every update and refilled only for "reload", by copying model.values under a
        /// lock on that list. Any other update type leaves the chart empty and shows the empty
        /// panel. After a "clear", the view is redrawn empty and then the model is asked to reload.
        /// </summary>
        void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            Activity.RunOnUiThread(() => {
                // view is null after OnDestroyView, so a callback that arrives late does nothing.
                if (view == null) return;
                source.Clear();
                if (e.UpdateType == "reload")
                {
                    lock (model.values)
                    {
                        source.AddRange(model.values);
                        updateView();
                    }
                }
                else {
                    updateView();
                }
                if (e.UpdateType == "clear")
                {
                    model.reload();
                }
            });
        }

        /// <summary>
        /// Pushes source and the model's range to the chart and the duration text. It then rebuilds
        /// reports from model.report for the selected tab: first a summary row with Month 0, then
        /// one row per monthly entry in order. For the other tab the fourth value is always 0. With
        /// no report it adds four zero rows numbered 0 to 3, so the list keeps its shape before
        /// data arrives.
        /// </summary>
        private void updateView()
        {
            // update line chart
            cvHistory.Values = source;
            cvHistory.setDateTimeRange(model.Begin, model.End);

            txtDuration.Text = model.Duration;

            double Overall = 0;
            double Breakfast = 0;
            double Lunch = 0;
            double Dinner = 0;
            double OverallAverage = 0;
            double BreakfastAverage = 0;
            double LunchAverage = 0;
            double DinnerAverage = 0;

            if (model.report != null)
            {
                reports.Clear();
                switch (tabSelectedIndex)
                {
                    case BEFORE_MEAL:
                        {
                            Overall = model.report.Summary.BeforeMetalOverallAverage;
                            Breakfast = model.report.Summary.BeforeBreakfastAverage;
                            Lunch = model.report.Summary.BeforeLaunchAverage;
                            Dinner = model.report.Summary.BeforeDinnerAverage;
                            reports.Add(new BloodSugarReportItem {
                                Month = 0,
                                Overall = Overall,
                                Breakfast = Breakfast,
                                Lunch = Lunch,
                                Dinner = Dinner
                            });
                            for (int i=0;i< model.report.Monthly.Count;i++)
                            {
                                var month = model.report.Monthly[i];
                                OverallAverage = month.BeforeMetalOverallAverage;
                                BreakfastAverage = month.BeforeBreakfastAverage;
                                LunchAverage = month.BeforeLaunchAverage;
                                DinnerAverage = month.BeforeDinnerAverage;
                                reports.Add(new BloodSugarReportItem
                                {
                                    Month = month.Month,
                                    Overall = OverallAverage,
                                    Breakfast = BreakfastAverage,
                                    Lunch = LunchAverage,
                                    Dinner = DinnerAverage
                                });
                            }
                        }
                        break;
                    case AFTER_MEAL:
                        {
                            Overall = model.report.Summary.AfterMetalOverallAverage;
                            Breakfast = model.report.Summary.AfterBreakfastAverage;
                            Lunch = model.report.Summary.AfterLaunchAverage;
                            Dinner = model.report.Summary.AfterDinnerAverage;
                            reports.Add(new BloodSugarReportItem
                            {
                                Month = 0,
                                Overall = Overall,
                                Breakfast = Breakfast,
                                Lunch = Lunch,
                                Dinner = Dinner
                            });
                            for (int i = 0; i < model.report.Monthly.Count; i++)
                            {
                                var month = model.report.Monthly[i];
                                OverallAverage = month.AfterMetalOverallAverage;
                                BreakfastAverage = month.AfterBreakfastAverage;
                                LunchAverage = month.AfterLaunchAverage;
                                DinnerAverage = month.AfterDinnerAverage;
                                reports.Add(new BloodSugarReportItem
                                {
                                    Month = month.Month,
                                    Overall = OverallAverage,
                                    Breakfast = BreakfastAverage,
                                    Lunch = LunchAverage,
                                    Dinner = DinnerAverage
                                });
                            }
                        }
                        break;
                    case OTHER:
                        {
                            Overall = model.report.Summary.EmptyAverage;
                            Breakfast = model.report.Summary.OtherAverage;
                            Lunch = model.report.Summary.HSAverage;
                            Dinner = 0;
                            reports.Add(new BloodSugarReportItem
                            {
                                Month = 0,
                                Overall = Overall,
                                Breakfast = Breakfast,
                                Lunch = Lunch,
                                Dinner = Dinner
                            });
                            for (int i = 0; i < model.report.Monthly.Count; i++)
                            {
                                var month = model.report.Monthly[i];
                                OverallAverage = month.EmptyAverage;
                                BreakfastAverage = month.OtherAverage;
                                LunchAverage = month.HSAverage;
                                DinnerAverage = 0;
                                reports.Add(new BloodSugarReportItem
                                {
                                    Month = month.Month,
                                    Overall = OverallAverage,
                                    Breakfast = BreakfastAverage,
                                    Lunch = LunchAverage,
                                    Dinner = DinnerAverage
                                });
                            }
                        }
                        break;
                }
            }
            else {
                reports.Clear();
                for (int i = 0; i < 4; i++)
                {
                    reports.Add(new BloodSugarReportItem
                    {
                        Month = i,
                        Overall = 0,
                        Breakfast = 0,
                        Lunch = 0,
                        Dinner = 0
                    });
                }
            }

            adapter.NotifyDataSetChanged();
            cvHistory.Invalidate();

            // Emptiness follows the chart values in source, not the rows. A report with months
            // therefore still shows the empty panel when source has no values.
            rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            rlListView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
            txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
            // The three flags match the three month rows of the placeholder list. Resetting them
            // after each rebuild leaves every month collapsed.
            lstIsMonthTitleOpened = new List<bool> { false, false, false };
        }

        /// <summary>
        /// The selected and normal segment styles differ in both background drawable and text
        /// colour. Each handler calls active once and deactive twice.
        /// </summary>
        void active(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.button_segmented_selected);
            button.SetTextColor(Resources.GetColor(Resource.Color.segmented_selected));
        }

        void deactive(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.button_segmented_normal);
            button.SetTextColor(Resources.GetColor(Resource.Color.segmented_normal));
        }

        /// <summary>
        /// Position 0 is the summary row and never toggles. For a month row, the title visibility
        /// flips and the detail layout takes the opposite state. The new state is stored so that
        /// rebinding keeps it. For example, tapping position 2 while it is collapsed hides the
        /// title, shows the detail and sets flag 1 to true.
        /// </summary>
        void setDeatailOpenOrClose(View _view, int position)
        {
            if (position == 0)
            {
                return;
            }
            TextView title = _view.FindViewById<TextView>(Resource.Id.monthlyTitle);
            LinearLayout headLayout = _view.FindViewById<LinearLayout>(Resource.Id.headLayout);
            TextView tvDeatilTitle = view.FindViewById<TextView>(Resource.Id.deatilTitle);
            title.Visibility = title.Visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone;
            headLayout.Visibility = title.Visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone;

            lstIsMonthTitleOpened[position - 1] = title.Visibility == ViewStates.Gone;

        }

        /// <summary>
        /// Returns the checkBG keys for breakfast, lunch and dinner of the selected tab, or three
        /// empty strings if the tab matches none of the cases.
        /// </summary>
        private String[] getTimeSlot()
        {
            switch (tabSelectedIndex)
            {
                case BEFORE_MEAL:
                    return new String[] { "AC_B", "AC_L", "AC_D" };
                case AFTER_MEAL:
                    return new String[] { "PC_B", "PC_L", "PC_D" };
                case OTHER:
                    return new String[] { "AC0", "PRN", "" };
            }
            return new String[] { "", "", "" };
        }

        /// <summary>
        /// Only OnFling acts. This and the other gesture callbacks do nothing and return false
        /// where a result is needed.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Flings that start above y 125 are ignored. A horizontal move of more than 100 pixels
        /// steps the season. Start x 400 and end x 250 gives 150, which calls next. Start 250 and
        /// end 400 gives -150, which calls previous. A 50-pixel move does nothing. The method
        /// always returns false.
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
        /// Every touch on the root view is passed to the detector and reported as consumed.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);
            return true;
        }
    }

    /// <summary>
    /// One list row. Month 0 is the season summary, and other values are month numbers. On the
    /// other tab, Overall, Breakfast and Lunch carry the EmptyAverage, OtherAverage and HSAverage
    /// values, and Dinner is 0.
    /// </summary>
    public class BloodSugarReportItem {
        public double Month { get; set; }
        public double Overall { get; set; }
        public double Breakfast { get; set; }
        public double Lunch { get; set; }
        public double Dinner { get; set; }
    }
}
