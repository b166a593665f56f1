/*
 * Shows one week of blood-sugar readings from a history view model that the hosting activity
 * supplies. The screen has a line chart plus before-meal, after-meal, fasting, other-time and
 * bedtime averages, each colored by a threshold check. OnAttach obtains the model, and
 * OnCreateView binds the views, sets localized text, subscribes to DataUpdated, switches the model
 * to a weekly range and draws once. The arrow buttons and horizontal flings, fed to the
 * GestureDetector by OnTouch, both call model.next or model.previous. Model updates return through
 * OnDataUpdated, which copies values into source on the UI thread and redraws; OnDestroyView
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Java.Lang;
using Android.Graphics.Drawables;
using Android.Support.V7.App;
using Android.Net;
using Java.IO;

namespace galratro.droid
{
    /// <summary>
    /// Implementing both listener interfaces lets the fragment receive raw touches on its root view
    /// and the gesture callbacks that GestureDetector derives from them.
    /// </summary>
    public class BloodSugarWeeklyFragment: Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        private Android.Views.View view;
        /// <summary>
        /// Stays null unless the attached context implements IHistoryViewModelProvider.
        /// OnCreateView dereferences it with no null check, so the fragment expects to be attached
        /// to such a host before its view is created.
        /// </summary>
        private BGHistoryViewModel model = null;
        private ImageButton btnAfter;
        private ImageButton btnBefore;
        private TextView txtDuration;

        private TextView txtBeforeAverage;
        private TextView txtBeforeBreakfastAverage;
        private TextView txtBeforeLaunchAverage;
        private TextView txtBeforeDinnerAverage;

        private TextView txtAfterAverage;
        private TextView txtAfterBreakfastAverage;
        private TextView txtAfterLaunchAverage;
        private TextView txtAfterDinnerAverage;

        private TextView txtEmptyAverageLabel;
        private TextView txtEmptyAverage;

        private TextView txtOhterAverageLabel;
        private TextView txtOhterAverage;

        private TextView lblBeforeMorningTitle;
        private TextView lblBeforeLunchTitle;
        private TextView lblBeforeveningTitle;

        private TextView lblAfterMorningTitle;
        private TextView lblAfterLunchTitle;
        private TextView lblAfterEveningTitle;

        private TextView txtBeforeAverageLabel;
        private TextView txtBeforeUnit;
        private TextView lblBeforeMorningUnit;
        private TextView lblBeforeLunchUnit;
        private TextView lblBeforeveningUnit;

        private TextView txtAfterUnit;
        private TextView lblAfterMorningUnit;
        private TextView lblAfterLunchUnit;
        private TextView lblAfterEveningUnit;

        private TextView txtEmptyAverageUnit;

        private TextView txtOhterAverageUnit;

        private TextView txtAfterAverageLabel;

        private TextView txtEmpty;

        private TextView txtBeforeSleepAverageLabel;
        private TextView txtBeforeSleepAverage;
        private TextView txtBeforeSleepAverageUnit;

        private ScrollView scrollView;
        private RelativeLayout rlEmpty;
        private BGLineChartView cvHistory;

        private Button btnBeforeMeal;
        private Button btnAfterMeal;
        private Button btnOtherTime;

        private LinearLayout gpBefore;
        private LinearLayout gpAfter;
        private LinearLayout gpOther;

        private AppCore core;
        private GestureDetector gestureDetector;
        /// <summary>
        /// Snapshot of model.values that the chart draws from. Its count decides whether the empty
        /// panel or the scroll view is shown. It starts empty and is refilled only by a "reload"
        /// update in OnDataUpdated.
        /// </summary>
        private List<MeasureValue> source = new List<MeasureValue>();

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            if (context is IHistoryViewModelProvider)
            {
                // The cast requires the provider's model to be a BGHistoryViewModel; any other
                // type throws InvalidCastException here.
                model = (BGHistoryViewModel)(((IHistoryViewModelProvider)context).model);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The shared core supplies localized strings through lang, and the threshold check and
            // color lookup used in updateView.
            core = ApplicationCore.instance;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.BloodSugarWeeklyFragment, container, false);
            btnAfter = view.FindViewById<ImageButton>(Resource.Id.BloodSugarWeeklyFragment_btnAfter);
            btnBefore = view.FindViewById<ImageButton>(Resource.Id.BloodSugarWeeklyFragment_btnBefore);
            txtDuration = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtDuration);

            txtEmpty = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtEmpty);

            rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.BloodSugarWeeklyFragment_rlEmpty);

            scrollView = view.FindViewById<ScrollView>(Resource.Id.ScrollView);

            btnBeforeMeal = view.FindViewById<Button>(Resource.Id.BloodSugarWeeklyFragment_btnBeforeMeal);
            btnAfterMeal = view.FindViewById<Button>(Resource.Id.BloodSugarWeeklyFragment_btnAfterMeal);
            btnOtherTime = view.FindViewById<Button>(Resource.Id.BloodSugarWeeklyFragment_btnOtherTime);

            cvHistory = view.FindViewById<BGLineChartView>(Resource.Id.BloodSugarWeeklyFragment_cvHistory);

            gpBefore = view.FindViewById<LinearLayout>(Resource.Id.BloodSugarWeeklyFragment_gpBefore);
            gpAfter = view.FindViewById<LinearLayout>(Resource.Id.BloodSugarWeeklyFragment_gpAfter);
            gpOther = view.FindViewById<LinearLayout>(Resource.Id.BloodSugarWeeklyFragment_gpOther);

            lblBeforeMorningTitle = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblBeforeMorningTitle);
            lblBeforeLunchTitle = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblBeforeLunchTitle);
            lblBeforeveningTitle = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblBeforeveningTitle);

            lblAfterMorningTitle = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblAfterMorningTitle);
            lblAfterLunchTitle = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblAfterLunchTitle);
            lblAfterEveningTitle = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblAfterEveningTitle);

            txtEmptyAverageLabel = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtEmptyAverageLabel);
            txtEmptyAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtEmptyAverage);

            txtOhterAverageLabel = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtOhterAverageLabel);
            txtOhterAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtOhterAverage);

            txtBeforeSleepAverageLabel = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeSleepAverageLabel);
            txtBeforeSleepAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeSleepAverage);

            txtBeforeAverageLabel = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeAverageLabel);
            txtBeforeUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeUnit);
            lblBeforeMorningUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblBeforeMorningUnit);
            lblBeforeLunchUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblBeforeLunchUnit);
            lblBeforeveningUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblBeforeveningUnit);

            lblAfterMorningUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblAfterMorningUnit);
            lblAfterLunchUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblAfterLunchUnit);
            lblAfterEveningUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_lblAfterEveningUnit);
            txtEmptyAverageUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtEmptyAverageUnit);
            txtOhterAverageUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtOhterAverageUnit);
            txtBeforeSleepAverageUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeSleepAverageUnit);
            txtAfterUnit = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtAfterUnit);

            //多語系
            txtBeforeUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            lblBeforeLunchUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            lblBeforeveningUnit.Text = core.lang("BLOOD_SUGAR_UNIT");

            txtAfterUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            lblAfterMorningUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            lblAfterLunchUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            lblAfterEveningUnit.Text = core.lang("BLOOD_SUGAR_UNIT");

            txtEmptyAverageUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            txtOhterAverageUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            txtBeforeSleepAverageUnit.Text = core.lang("BLOOD_SUGAR_UNIT");
            lblBeforeMorningUnit.Text = core.lang("BLOOD_SUGAR_UNIT");

            // The same AVERAGE_VALUE, BREAKFAST, LUNCH and DINNER keys label both the before-meal
            // and after-meal groups, so a change to one key affects both.
            txtBeforeAverageLabel.Text = core.lang("AVERAGE_VALUE");
            lblBeforeMorningTitle.Text = core.lang("BREAKFAST");
            lblBeforeLunchTitle.Text = core.lang("LUNCH");
            lblBeforeveningTitle.Text = core.lang("DINNER");

            lblAfterMorningTitle.Text = core.lang("BREAKFAST");
            lblAfterLunchTitle.Text = core.lang("LUNCH");
            lblAfterEveningTitle.Text = core.lang("DINNER");

            txtEmptyAverageLabel.Text = core.lang("EMPTY_AVERAGE");
            txtOhterAverageLabel.Text = core.lang("OTHER_AVERAGE");
            txtBeforeSleepAverageLabel.Text = core.lang("BEFORESLEEP_AVERAGE");

            //分頁內容
            txtBeforeAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeAverage);
            txtBeforeBreakfastAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeBreakfastAverage);
            txtBeforeLaunchAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeLaunchAverage);
            txtBeforeDinnerAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtBeforeDinnerAverage);

            txtAfterAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtAfterAverage);
            txtAfterBreakfastAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtAfterBreakfastAverage);
            txtAfterLaunchAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtAfterLaunchAverage);
            txtAfterDinnerAverage = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtAfterDinnerAverage);

            txtAfterAverageLabel = view.FindViewById<TextView>(Resource.Id.BloodSugarWeeklyFragment_txtAfterAverageLabel);
            txtAfterAverageLabel.Text = core.lang("AVERAGE_VALUE");

            //滑動
            view.SetOnTouchListener(this);
            // The fragment is the detector's listener. The detector only sees events that OnTouch
            // forwards from the root view registered on the line above.
            gestureDetector = new GestureDetector(this);

            // The initial state matches what the before-meal button handler sets, so the
            // before-meal group is the default tab.
            active(btnBeforeMeal);
            deactive(btnAfterMeal);
            deactive(btnOtherTime);

            gpBefore.Visibility = ViewStates.Visible;
            gpAfter.Visibility = ViewStates.Gone;
            gpOther.Visibility = ViewStates.Gone;

            btnBeforeMeal.Text = core.lang("BEFORE_MEAL");
            btnAfterMeal.Text = core.lang("AFTER_MEAL");
            btnOtherTime.Text = core.lang("OTHER_TIMESLOT");

            // Each of the three tab handlers highlights one button, dims the other two and shows
            // only the matching group. Switching tabs changes visibility only and does not reload
            // or recompute any averages.
            btnBeforeMeal.Click += (sender, e) =>
            {
                active(btnBeforeMeal);
                deactive(btnAfterMeal);
                deactive(btnOtherTime);

                gpBefore.Visibility = ViewStates.Visible;
                gpAfter.Visibility = ViewStates.Gone;
                gpOther.Visibility = ViewStates.Gone;
            };

            btnAfterMeal.Click += (sender, e) =>
            {
                deactive(btnBeforeMeal);
                active(btnAfterMeal);
                deactive(btnOtherTime);

                gpBefore.Visibility = ViewStates.Gone;
                gpAfter.Visibility = ViewStates.Visible;
                gpOther.Visibility = ViewStates.Gone;
            };

            btnOtherTime.Click += (sender, e) =>
            {
                deactive(btnBeforeMeal);
                deactive(btnAfterMeal);
                active(btnOtherTime);

                gpBefore.Visibility = ViewStates.Gone;
                gpAfter.Visibility = ViewStates.Gone;
                gpOther.Visibility = ViewStates.Visible;
            };

            // Moves one period forward. The displayed values change only when the model raises
            // DataUpdated, because updateView is called only from OnCreateView and OnDataUpdated.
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

            // Subscribing before setting DurationType and calling thisWeek means any DataUpdated
            // raised by those calls reaches OnDataUpdated.
            model.DataUpdated += OnDataUpdated;
            model.DurationType = Duration.Week;
            model.thisWeek();

            // The chart is configured after thisWeek so that it takes the owner, duration and
            // Begin/End of the newly selected week.
            cvHistory.Owner = model.Owner;
            cvHistory.Duration = model.DurationType;
            cvHistory.setDateTimeRange(model.Begin, model.End);

            // First draw: the labels show whatever model.report holds now, and the chart shows the
            // current contents of source.
            updateView();

            return view;
        }

        /// <summary>
        /// Builds a tab whose indicator is inflated from outlook_tab_button with the given title
        /// and whose content is a fragmentType instance created by the host with no argument
        /// bundle. A null type adds nothing.
        /// </summary>
        private void fnAppendTab(FragmentTabHost host, string key, string title, Type fragmentType)
        {
            if (fragmentType == null)
                return;

            var tabIndicator = LayoutInflater.From(Activity).Inflate(Resource.Layout.outlook_tab_button, null);
            var titleTextView = tabIndicator.FindViewById<TextView>(Resource.Id.outlook_tab_button_txtTitle);
            titleTextView.Text = title;
            host.AddTab(host.NewTabSpec(key).SetIndicator(tabIndicator), Java.Lang.Class.FromType(fragmentType), null);
        }

        public override void OnDestroyView()
        {
            // Releases the managed wrappers of the bound views and clears their fields. Only some
            // of the bound views are disposed here; the remaining fields keep their references
            // until the fragment itself is released.
            btnAfter.Dispose();
            btnAfter = null;
            btnBefore.Dispose();
            btnBefore = null;
            txtDuration.Dispose();
            txtDuration = null;

            txtBeforeAverage.Dispose();
            txtBeforeAverage = null;
            txtBeforeBreakfastAverage.Dispose();
            txtBeforeBreakfastAverage = null;
            txtBeforeLaunchAverage.Dispose();
            txtBeforeLaunchAverage = null;
            txtBeforeDinnerAverage.Dispose();
            txtBeforeDinnerAverage = null;

            txtAfterAverage.Dispose();
            txtAfterAverage = null;
            txtAfterBreakfastAverage.Dispose();
            txtAfterBreakfastAverage = null;
            txtAfterLaunchAverage.Dispose();
            txtAfterLaunchAverage = null;
            txtAfterDinnerAverage.Dispose();
            txtAfterDinnerAverage = null;

            txtEmptyAverageLabel.Dispose();
            txtEmptyAverageLabel = null;
            txtEmptyAverage.Dispose();
            txtEmptyAverage = null;

            txtOhterAverageLabel.Dispose();
            txtOhterAverageLabel = null;
            txtOhterAverage.Dispose();
            txtOhterAverage = null;

            lblBeforeMorningTitle.Dispose();
            lblBeforeMorningTitle = null;
            lblBeforeLunchTitle.Dispose();
            lblBeforeLunchTitle = null;
            lblBeforeveningTitle.Dispose();
            lblBeforeveningTitle = null;

            lblAfterMorningTitle.Dispose();
            lblAfterMorningTitle = null;
            lblAfterLunchTitle.Dispose();
            lblAfterLunchTitle = null;
            lblAfterEveningTitle.Dispose();
            lblAfterEveningTitle = null;

            // Clearing view is the signal that OnDataUpdated's queued UI callbacks check before
            // touching any widget.
            view.Dispose();
            view = null;

            // Pairs with the subscription in OnCreateView, so each create/destroy cycle leaves no
            // handler on a model that can outlive this view.
            model.DataUpdated -= OnDataUpdated;

            base.OnDestroyView();
        }

        /// <summary>
        /// Handles every model update. It runs the work through RunOnUiThread because updateView
        /// changes widgets. When the fragment has no Activity, the update is dropped.
        /// </summary>
        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            var activity = Activity;
            if (activity == null) return;
            activity.RunOnUiThread(() =>
            {
                // A callback queued before OnDestroyView can run after it. The null view makes it
                // return before reaching disposed widgets.
                if (view == null) return;
                // source is cleared for every update type, and only "reload" refills it. Any other
                // type, such as "clear", leaves the chart empty and shows the empty panel.
                source.Clear();
                if (e.UpdateType == "reload")
                {
                    // Copying under the lock on model.values keeps the list from changing
                    // mid-copy, provided the code that writes it locks the same object. updateView
                    // also runs while the lock is held.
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
                // This runs after the emptied state has been drawn. For "clear", the screen first
                // shows empty, then model.reload() asks for fresh data, which appears if the model
                // later raises a "reload" update.
                if (e.UpdateType == "clear")
                {
                    model.reload();
                }
            });
        }

        /// <summary>
        /// Pushes source and the model's range into the chart, sets the period text and fills
        /// eleven averages. Each value falls back to "--" when report or its Summary is null, and
        /// text colors are only changed when a summary exists.
        /// </summary>
        private void updateView()
        {
            cvHistory.Values = source;
            cvHistory.setDateTimeRange(model.Begin, model.End);

            string defValue = "--";

            txtDuration.Text = model.Duration;

            var report = model.report;
            // The null-conditional makes data null both when there is no report and when the
            // report has no Summary, so the "--" fallback covers both cases.
            var data = report?.Summary;

            txtBeforeAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.BeforeMetalOverallAverage);
            txtBeforeBreakfastAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.BeforeBreakfastAverage);
            txtBeforeLaunchAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.BeforeLaunchAverage);
            txtBeforeDinnerAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.BeforeDinnerAverage);

            txtAfterAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.AfterMetalOverallAverage);
            txtAfterBreakfastAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.AfterBreakfastAverage);
            txtAfterLaunchAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.AfterLaunchAverage);
            txtAfterDinnerAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.AfterDinnerAverage);

            txtEmptyAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.EmptyAverage);
            txtOhterAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.OtherAverage);

            txtBeforeSleepAverage.Text = data == null ? defValue : BloodSugar.DoubleToString(data.HSAverage);

            if (data != null)
            {
                // Color pipeline: for example, BeforeBreakfastAverage goes to checkBG with the
                // "AC_B" slot and the owner, core.color maps that result to a color string, and
                // Color.ParseColor parses it. ParseColor throws on strings it cannot parse, so
                // core.color must return a form like "#RRGGBB".
                txtBeforeAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.BeforeMetalOverallAverage, "BEFORE_METAL", model.Owner))));
                txtBeforeBreakfastAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.BeforeBreakfastAverage, "AC_B", model.Owner))));
                txtBeforeLaunchAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.BeforeLaunchAverage, "AC_L", model.Owner))));
                txtBeforeDinnerAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.BeforeDinnerAverage, "AC_D", model.Owner))));

                txtAfterAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.AfterMetalOverallAverage, "AFTER_METAL", model.Owner))));
                txtAfterBreakfastAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.AfterBreakfastAverage, "PC_B", model.Owner))));
                txtAfterLaunchAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.AfterLaunchAverage, "PC_L", model.Owner))));
                txtAfterDinnerAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.AfterDinnerAverage, "PC_D", model.Owner))));

                txtEmptyAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.EmptyAverage, "AC0", model.Owner))));
                txtOhterAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.OtherAverage, "PRN", model.Owner))));

                txtBeforeSleepAverage.SetTextColor(Color.ParseColor(core.color(core.checkBG(data.HSAverage, "HS", model.Owner))));
            }

            // Requests a redraw so the chart picks up the new Values and date range.
            cvHistory.Invalidate();

            // Emptiness is judged by source, not by the summary. Averages can therefore be filled
            // in while the scroll view holding them is hidden.
            rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            scrollView.Visibility = source.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

            txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
        }

        /// <summary>
        /// Selected tab style: a filled background with white text. deactive below applies the
        /// unselected background with blue text.
        /// </summary>
        private void active(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.big_tab_but_09_03);
            button.SetTextColor(Resources.GetColor(Resource.Color.white));
        }

        private void deactive(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.big_tab_but_09_03_un);
            button.SetTextColor(Resources.GetColor(Resource.Color.blue_text));
        }

        /// <summary>
        /// Returns false and does nothing. Of the gesture callbacks in this class, only OnFling
        /// acts on input.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Flings that start less than 125 raw pixels from the top of the view are ignored.
        /// Otherwise, a horizontal travel of more than 100 pixels picks the direction. Example:
        /// starting at x=400 and ending at x=250 gives 150, which moves to the next period.
        /// Starting at 250 and ending at 400 gives -150, which moves to the previous period. Travel
        /// between -100 and 100, velocity and vertical distance have no effect. The return value is
        /// always false.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1.GetY() < 125) return false;

            if ((e1.GetX() - e2.GetX()) > 100)
            {
                if (model == null) return false;
                model.next();
            }
            else if ((e1.GetX() - e2.GetX()) < -100)
            {
                if (model == null) return false;
                model.previous();
            }
            return false;
        }

        public void OnLongPress(MotionEvent e)
        {
            return;
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
            return;
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Forwards every touch on the root view to the gesture detector and returns true, so the
        /// event counts as consumed by this listener whether or not a fling is recognized.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);
            return true;
        }
    }
}
