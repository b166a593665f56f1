/*
 * Shows a health analysis screen for the person whose hid arrives as an intent extra. The screen
 * has a blood glucose pager, a blood pressure pager, and mood, diet, activity and medicine
 * sections. OnCreate builds a view model, binds every widget, fills it with placeholders, and
 * seeds the date range picker with the model's default range. Each change to the picker sends the
 * range to the model in UTC. Each HealthAnalysisUpdated event from the model repaints all sections
 * on the UI thread from model.HealthAnalysis. OnDestroy detaches both event handlers, then
 * disposes the view wrappers and the model, so no widget field may be used after it.
 */
using System;
using Android.Support.V7.Widget;
using galratro.application;
using galratro.domain;
using Android.Widget;
using Android.Views;
using Java.Lang;
using Android.App;
using Android.OS;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace galratro.droid
{
    /// <summary>
    /// Activity for the analysis screen. Every widget is kept in a field so that updateView can
    /// rewrite it on each update and releaseUI can dispose it on destroy.
    /// </summary>
    [Activity(Label = "HealthAnalysisActivity")]
    public class HealthAnalysisActivity : ActivityBase
    {
        /// <summary>
        /// Key of the string extra read in OnCreate. Its value goes to HealthAnalysisViewModel
        /// unchanged, or as null when the caller did not put the extra.
        /// </summary>
        public const string OWNER_HID = "hid";

        /// <summary>
        /// Taken from ApplicationCore.instance. Used here only for localized text through lang, and
        /// cleared at the end of OnDestroy.
        /// </summary>
        AppCore core;
        /// <summary>
        /// View model built for the hid. The activity requests analyses with getHealthAnalysis,
        /// reads the result from HealthAnalysis after HealthAnalysisUpdated, and disposes the model
        /// in OnDestroy.
        /// </summary>
        HealthAnalysisViewModel model;

        /// <summary>
        /// Bound in initToolbar and disposed in releaseToolbar. The title text view lives inside
        /// the toolbar.
        /// </summary>
        Toolbar toolbar;
        TextView toolbarTitle;

        /// <summary>
        /// Receives both pagers in initUI. Their child indexes 0 and 1 decide which chart appears
        /// first.
        /// </summary>
        LinearLayout layoutAnalysisContent;
        /// <summary>
        /// Found in the layout. Its DateStartOrEndChanged event is the only path shown that
        /// requests a new analysis.
        /// </summary>
        SelectDateRangeLayout selectDateRangeLayout;
        /// <summary>
        /// Built in code, not found in the layout. These exist only after initUI, which creates
        /// them and adds them to layoutAnalysisContent.
        /// </summary>
        BGHealthAnalysisViewPager bgHealthAnalysisViewPager;
        BPHealthAnalysisViewPager bpHealthAnalysisViewPager;

        /// <summary>
        /// Mood section: two value labels, two percent-sign labels, and two bars whose LinearLayout
        /// weights are set from the good and bad mood values.
        /// </summary>
        TextView txtMoodTitle;
        TextView txtGoodMoodValue;
        TextView txtBadMoodPercent;
        TextView txtBadMoodValue;
        TextView txtGoodMoodPercent;
        View viewGoodMoodBar;
        View viewBadMoodBar;

        /// <summary>
        /// Diet section: up to three food types from the diet list, each with a title, a value, a
        /// percent sign and an icon.
        /// </summary>
        TextView txtFoodTitle;
        TextView txtFoodFirstTitle;
        TextView txtFoodFirstValue;
        TextView txtFoodFirstPercent;
        TextView txtFoodSecondTitle;
        TextView txtFoodSecondValue;
        TextView txtFoodSecondPercent;
        TextView txtFoodThirdTitle;
        TextView txtFoodThirdValue;
        TextView txtFoodThirdPercent;
        ImageView imgFoodFirst;
        ImageView imgFoodSecond;
        ImageView imgFoodThird;

        /// <summary>
        /// Activity section: an average-steps line, plus mild, moderate and severe rows, each with
        /// a title, a percent value, a percent sign and a minutes summary.
        /// </summary>
        TextView txtSportTitle;
        TextView txtSportContent;
        TextView txtSportLightTitle;
        TextView txtSportLightValue;
        TextView txtSportLightPercent;
        TextView txtSportLightSummary;
        TextView txtSportMiddleTitle;
        TextView txtSportMiddleValue;
        TextView txtSportMiddlePercent;
        TextView txtSportMiddleSummary;
        TextView txtSportHeavyTitle;
        TextView txtSportHeavyValue;
        TextView txtSportHeavyPercent;
        TextView txtSportHeavySummary;

        /// <summary>
        /// Medicine section header. Below it are four rows (on time, after ware, forgot, adjust),
        /// each with a title, a percent value, a percent sign and a count summary.
        /// </summary>
        TextView txtDrugTitle;

        /// <summary>
        /// On-time row.
        /// </summary>
        TextView txtDrugOnTimeTitle;
        TextView txtDrugOnTimeValue;
        TextView txtDrugOnTimePercent;
        TextView txtDrugOnTimeSummary;

        /// <summary>
        /// After-ware row.
        /// </summary>
        TextView txtDrugAfterWareTitle;
        TextView txtDrugAfterWareValue;
        TextView txtDrugAfterWarePercent;
        TextView txtDrugAfterWareSummary;

        /// <summary>
        /// Forgot row.
        /// </summary>
        TextView txtDrugForgotTitle;
        TextView txtDrugForgotValue;
        TextView txtDrugForgotPercent;
        TextView txtDrugForgotSummary;

        /// <summary>
        /// Adjust row.
        /// </summary>
        TextView txtDrugAdjustTitle;
        TextView txtDrugAdjustValue;
        TextView txtDrugAdjustPercent;
        TextView txtDrugAdjustSummary;

        /// <summary>
        /// Set-up order matters: the model is needed by initUI, the layout by both init methods,
        /// and the update handler must be attached before the picker is seeded.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Null if the launching intent has no extra under OWNER_HID; the model receives it as
            // is.
            string hid = Intent.GetStringExtra(OWNER_HID);

            core = ApplicationCore.instance;
            model = new HealthAnalysisViewModel(core, hid);
            registViewModel(model);

            // Must come before initToolbar and initUI, because FindViewById only finds views of
            // the content view set here.
            SetContentView(Resource.Layout.HealthAnalysisLayout);

            // Uses core.lang for the title, so core is assigned above first.
            initToolbar();

            // Reads model.UserTargetdisease to order the pagers and attaches the picker's change
            // handler, so the model must already exist.
            initUI();

            // Attached before the dates are seeded. If setting them raises DateStartOrEndChanged,
            // onDateStartOrEndChanged requests an analysis, and the result only reaches updateView
            // because this handler is already in place.
            model.HealthAnalysisUpdated += onHealthAnalysisUpdated;
            // The model's defaults are converted to local time for display.
            // onDateStartOrEndChanged converts the picker's dates back with ToUniversalTime, so
            // the model always receives UTC.
            selectDateRangeLayout.setDateStartAndEnd(
                model.DefaultStartDate.ToLocalTime(),
                 model.DefaultEndDate.ToLocalTime()
                 );
        }

        /// <summary>
        /// Tear-down mirrors OnCreate: unhook the model, release views and toolbar, then dispose
        /// the model and drop core.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detached first, so that updates raised from here on no longer call updateView, which
            // reads the widget fields that releaseUI sets to null.
            model.HealthAnalysisUpdated -= onHealthAnalysisUpdated;
            // Also detaches the picker handler, so no new analysis request starts during or after
            // disposal.
            releaseUI();
            releaseToolbar();
            // The model is disposed only after its event handler is removed, and is then set to
            // null.
            if (model != null)
            {
                model.Dispose();
                model = null;
            }
            core = null;
        }

        /// <summary>
        /// Only the toolbar's home button is handled here. It closes this activity, and returning
        /// true marks the item as consumed; every other item goes to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Only forwards to updateView, which moves the work onto the UI thread itself, so this
        /// handler can be raised from any thread.
        /// </summary>
        void onHealthAnalysisUpdated(object sender, EventArgs e)
        {
            updateView();
        }

        /// <summary>
        /// Binds the toolbar and shows the localized HEALTH_ANALYSIS title in the custom title
        /// view.
        /// </summary>
        void initToolbar()
        {
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbarLayout);
            toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolbarTitle);


            // Makes this toolbar the action bar, which is what routes its home button to
            // OnOptionsItemSelected.
            SetSupportActionBar(toolbar);
            // The built-in title is hidden so that only the custom toolbarTitle text appears.
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            toolbarTitle.Text = core.lang("HEALTH_ANALYSIS");
        }

        /// <summary>
        /// Each field is checked before disposal and then set to null, so a second call does
        /// nothing.
        /// </summary>
        void releaseToolbar()
        {
            if (toolbarTitle != null)
            {
                toolbarTitle.Dispose();
                toolbarTitle = null;
            }

            if (toolbar != null)
            {
                toolbar.Dispose();
                toolbar = null;
            }
        }
        /// <summary>
        /// Binds all widgets, places the pagers, and fills every section with placeholders that
        /// stay until the first updateView.
        /// </summary>
        void initUI()
        {
            layoutAnalysisContent = FindViewById<LinearLayout>(Resource.Id.layout_analysis_content);
            selectDateRangeLayout = FindViewById<SelectDateRangeLayout>(Resource.Id.select_date_range_layout);
            // Both pagers are created with this activity as context. Their visibility is decided
            // later in updateView.
            bgHealthAnalysisViewPager = new BGHealthAnalysisViewPager(this);
            bpHealthAnalysisViewPager = new BPHealthAnalysisViewPager(this);

            txtMoodTitle = FindViewById<TextView>(Resource.Id.txt_mood_title);
            txtGoodMoodValue = FindViewById<TextView>(Resource.Id.txt_good_mood_value);
            txtBadMoodValue = FindViewById<TextView>(Resource.Id.txt_bad_mood_value);
            txtGoodMoodPercent = FindViewById<TextView>(Resource.Id.txt_good_mood_percent);
            txtBadMoodPercent = FindViewById<TextView>(Resource.Id.txt_bad_mood_percent);
            viewGoodMoodBar = FindViewById<View>(Resource.Id.view_good_mood_bar);
            viewBadMoodBar = FindViewById<View>(Resource.Id.view_bad_mood_bar);

            txtFoodTitle = FindViewById<TextView>(Resource.Id.txt_food_title);
            txtFoodFirstTitle = FindViewById<TextView>(Resource.Id.txt_food_first_title);
            txtFoodFirstValue = FindViewById<TextView>(Resource.Id.txt_food_first_value);
            txtFoodFirstPercent = FindViewById<TextView>(Resource.Id.txt_food_first_percent);
            txtFoodSecondTitle = FindViewById<TextView>(Resource.Id.txt_food_second_title);
            txtFoodSecondValue = FindViewById<TextView>(Resource.Id.txt_food_second_value);
            txtFoodSecondPercent = FindViewById<TextView>(Resource.Id.txt_food_second_percent);
            txtFoodThirdTitle = FindViewById<TextView>(Resource.Id.txt_food_third_title);
            txtFoodThirdValue = FindViewById<TextView>(Resource.Id.txt_food_third_value);
            txtFoodThirdPercent = FindViewById<TextView>(Resource.Id.txt_food_third_percent);
            imgFoodFirst = FindViewById<ImageView>(Resource.Id.img_food_first);
            imgFoodSecond = FindViewById<ImageView>(Resource.Id.img_food_second);
            imgFoodThird = FindViewById<ImageView>(Resource.Id.img_food_third);

            txtSportTitle = FindViewById<TextView>(Resource.Id.txt_sport_title);
            txtSportContent = FindViewById<TextView>(Resource.Id.txt_sport_content);
            txtSportLightTitle = FindViewById<TextView>(Resource.Id.txt_sport_light_title);
            txtSportLightValue = FindViewById<TextView>(Resource.Id.txt_sport_light_value);
            txtSportLightPercent = FindViewById<TextView>(Resource.Id.txt_sport_light_percent);
            txtSportLightSummary = FindViewById<TextView>(Resource.Id.txt_sport_light_summary);
            txtSportMiddleTitle = FindViewById<TextView>(Resource.Id.txt_sport_middle_title);
            txtSportMiddleValue = FindViewById<TextView>(Resource.Id.txt_sport_middle_value);
            txtSportMiddlePercent = FindViewById<TextView>(Resource.Id.txt_sport_middle_percent);
            txtSportMiddleSummary = FindViewById<TextView>(Resource.Id.txt_sport_middle_summary);
            txtSportHeavyTitle = FindViewById<TextView>(Resource.Id.txt_sport_heavy_title);
            txtSportHeavyValue = FindViewById<TextView>(Resource.Id.txt_sport_heavy_value);
            txtSportHeavyPercent = FindViewById<TextView>(Resource.Id.txt_sport_heavy_percent);
            txtSportHeavySummary = FindViewById<TextView>(Resource.Id.txt_sport_heavy_summary);

            txtDrugTitle = FindViewById<TextView>(Resource.Id.txt_drug_title);

            txtDrugOnTimeTitle = FindViewById<TextView>(Resource.Id.txt_drug_on_time_title);
            txtDrugOnTimeValue = FindViewById<TextView>(Resource.Id.txt_drug_on_time_value);
            txtDrugOnTimePercent = FindViewById<TextView>(Resource.Id.txt_drug_on_time_percent);
            txtDrugOnTimeSummary = FindViewById<TextView>(Resource.Id.txt_drug_on_time_summary);

            txtDrugAfterWareTitle = FindViewById<TextView>(Resource.Id.txt_drug_after_ware_title);
            txtDrugAfterWareValue = FindViewById<TextView>(Resource.Id.txt_drug_after_ware_value);
            txtDrugAfterWarePercent = FindViewById<TextView>(Resource.Id.txt_drug_after_ware_percent);
            txtDrugAfterWareSummary = FindViewById<TextView>(Resource.Id.txt_drug_after_ware_summary);

            txtDrugForgotTitle = FindViewById<TextView>(Resource.Id.txt_drug_forgot_title);
            txtDrugForgotValue = FindViewById<TextView>(Resource.Id.txt_drug_forgot_value);
            txtDrugForgotPercent = FindViewById<TextView>(Resource.Id.txt_drug_forgot_percent);
            txtDrugForgotSummary = FindViewById<TextView>(Resource.Id.txt_drug_forgot_summary);

            txtDrugAdjustTitle = FindViewById<TextView>(Resource.Id.txt_drug_adjust_title);
            txtDrugAdjustValue = FindViewById<TextView>(Resource.Id.txt_drug_adjust_value);
            txtDrugAdjustPercent = FindViewById<TextView>(Resource.Id.txt_drug_adjust_percent);
            txtDrugAdjustSummary = FindViewById<TextView>(Resource.Id.txt_drug_adjust_summary);


            // Placeholder for values with no data yet. updateView uses the same "--" as its
            // emptyText, so the initial state and a missing section look the same.
            string defaultText = "--";

            // Attached here and detached in releaseUI before the picker is disposed.
            selectDateRangeLayout.DateStartOrEndChanged += onDateStartOrEndChanged;

            // Puts the chart for the user's target condition first. A BloodPressure target gives
            // BP at index 0 and BG at index 1. Any other value, including BloodSugar, gives BG
            // first.
            if (model.UserTargetdisease == UserTargetdisease.BloodPressure)
            {
                layoutAnalysisContent.AddView(bpHealthAnalysisViewPager, 0);
                layoutAnalysisContent.AddView(bgHealthAnalysisViewPager, 1);
            }
            else
            {
                layoutAnalysisContent.AddView(bgHealthAnalysisViewPager, 0);
                layoutAnalysisContent.AddView(bpHealthAnalysisViewPager, 1);
            }


            // Mood labels start as placeholders, and both bars get weight 0 right below, so
            // neither bar has any length until updateView receives two numeric mood values.
            txtMoodTitle.Text = core.lang("MOOD_RECORD");
            txtGoodMoodValue.Text = defaultText;
            txtBadMoodValue.Text = defaultText;
            // Percent labels hold only the sign; the number sits in the value label next to each
            // one.
            txtGoodMoodPercent.Text = "%";
            txtBadMoodPercent.Text = "%";

            (viewGoodMoodBar.LayoutParameters as LinearLayout.LayoutParams).Weight = 0f;
            (viewBadMoodBar.LayoutParameters as LinearLayout.LayoutParams).Weight = 0f;

            // Diet titles start as the localized empty-type text, and values start as
            // placeholders.
            txtFoodTitle.Text = core.lang("DIET_RECORD");
            txtFoodFirstTitle.Text = core.lang("ANALYSIS_FOOD_TYPE_EMPTY");
            txtFoodSecondTitle.Text = core.lang("ANALYSIS_FOOD_TYPE_EMPTY");
            txtFoodThirdTitle.Text = core.lang("ANALYSIS_FOOD_TYPE_EMPTY");
            txtFoodFirstValue.Text = defaultText;
            txtFoodSecondValue.Text = defaultText;
            txtFoodThirdValue.Text = defaultText;
            txtFoodFirstPercent.Text = "%";
            txtFoodSecondPercent.Text = "%";
            txtFoodThirdPercent.Text = "%";

            // Icons stay hidden until updateView sees a diet list.
            imgFoodFirst.Visibility = ViewStates.Gone;
            imgFoodSecond.Visibility = ViewStates.Gone;
            imgFoodThird.Visibility = ViewStates.Gone;

            // Activity labels are localized. AVERAGE_STEP_PER_DAY is used as a format string, with
            // the placeholder as its argument now and step_avg later.
            txtSportTitle.Text = core.lang("ACTIVITY_RECORD");
            txtSportContent.Text = string.Format(core.lang("AVERAGE_STEP_PER_DAY"), defaultText);
            txtSportLightTitle.Text = core.lang("ACTIVITY_MILD");
            txtSportMiddleTitle.Text = core.lang("ACTIVITY_MODERATED");
            txtSportHeavyTitle.Text = core.lang("ACTIVITY_SEVERE");
            txtSportLightValue.Text = defaultText;
            txtSportMiddleValue.Text = defaultText;
            txtSportHeavyValue.Text = defaultText;
            txtSportLightPercent.Text = "%";
            txtSportMiddlePercent.Text = "%";
            txtSportHeavyPercent.Text = "%";
            // Each level's summary uses ANALYSIS_SPORT_VALUE_FORMAT. The placeholder fills it now,
            // and updateView fills it later with that level's minutes.
            txtSportLightSummary.Text = string.Format(core.lang("ANALYSIS_SPORT_VALUE_FORMAT"), defaultText);
            txtSportMiddleSummary.Text = string.Format(core.lang("ANALYSIS_SPORT_VALUE_FORMAT"), defaultText);
            txtSportHeavySummary.Text = string.Format(core.lang("ANALYSIS_SPORT_VALUE_FORMAT"), defaultText);


            // Medicine titles are localized. Values, percent signs and count summaries follow the
            // same placeholder pattern as the other sections.
            txtDrugTitle.Text = core.lang("MEDICINE_RECORD");
            txtDrugOnTimeTitle.Text = core.lang("DRUG_ON_TIME");
            txtDrugAfterWareTitle.Text = core.lang("DRUG_AFTER_WARE");
            txtDrugForgotTitle.Text = core.lang("DRUG_FORGOT");
            txtDrugAdjustTitle.Text = core.lang("DRUG_ADJUST");
            txtDrugOnTimeValue.Text = defaultText;
            txtDrugAfterWareValue.Text = defaultText;
            txtDrugForgotValue.Text = defaultText;
            txtDrugAdjustValue.Text = defaultText;
            txtDrugAfterWarePercent.Text = "%";
            txtDrugForgotPercent.Text = "%";
            txtDrugAdjustPercent.Text = "%";
            txtDrugOnTimePercent.Text = "%";
            // ANALYSIS_DRUG_VALUE_FORMAT is filled with each row's count in updateView; the
            // placeholder fills it for now.
            txtDrugOnTimeSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), defaultText);
            txtDrugAfterWareSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), defaultText);
            txtDrugForgotSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), defaultText);
            txtDrugAdjustSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), defaultText);

        }


        /// <summary>
        /// Disposes the managed wrappers of every bound widget. Each is checked for null and then
        /// set to null, so a repeated call skips all of them.
        /// </summary>
        void releaseUI()
        {
            if (selectDateRangeLayout != null)
            {
                // The handler is removed before the picker wrapper is disposed, so the event no
                // longer holds this activity's method.
                selectDateRangeLayout.DateStartOrEndChanged -= onDateStartOrEndChanged;
                selectDateRangeLayout.Dispose();
                selectDateRangeLayout = null;
            }

            // The pagers were created in code in initUI; their wrappers are disposed here like the
            // found views.
            if (bgHealthAnalysisViewPager != null)
            {
                bgHealthAnalysisViewPager.Dispose();
                bgHealthAnalysisViewPager = null;
            }

            if (bpHealthAnalysisViewPager != null)
            {
                bpHealthAnalysisViewPager.Dispose();
                bpHealthAnalysisViewPager = null;
            }

            // Mood section widgets.
            if (txtMoodTitle != null)
            {
                txtMoodTitle.Dispose();
                txtMoodTitle = null;
            }

            if (txtGoodMoodValue != null)
            {
                txtGoodMoodValue.Dispose();
                txtGoodMoodValue = null;
            }

            if (txtBadMoodValue != null)
            {
                txtBadMoodValue.Dispose();
                txtBadMoodValue = null;
            }

            if (txtGoodMoodPercent != null)
            {
                txtGoodMoodPercent.Dispose();
                txtGoodMoodPercent = null;
            }

            if (txtBadMoodPercent != null)
            {
                txtBadMoodPercent.Dispose();
                txtBadMoodPercent = null;
            }

            if (viewGoodMoodBar != null)
            {
                viewGoodMoodBar.Dispose();
                viewGoodMoodBar = null;
            }

            if (viewBadMoodBar != null)
            {
                viewBadMoodBar.Dispose();
                viewBadMoodBar = null;
            }

            // Diet section widgets, including the three icons.
            if (txtFoodTitle != null)
            {
                txtFoodTitle.Dispose();
                txtFoodTitle = null;
            }

            if (txtFoodFirstTitle != null)
            {
                txtFoodFirstTitle.Dispose();
                txtFoodFirstTitle = null;
            }

            if (txtFoodSecondTitle != null)
            {
                txtFoodSecondTitle.Dispose();
                txtFoodSecondTitle = null;
            }

            if (txtFoodThirdTitle != null)
            {
                txtFoodThirdTitle.Dispose();
                txtFoodThirdTitle = null;
            }

            if (txtFoodFirstValue != null)
            {
                txtFoodFirstValue.Dispose();
                txtFoodFirstValue = null;
            }

            if (txtFoodSecondValue != null)
            {
                txtFoodSecondValue.Dispose();
                txtFoodSecondValue = null;
            }

            if (txtFoodThirdValue != null)
            {
                txtFoodThirdValue.Dispose();
                txtFoodThirdValue = null;
            }

            if (txtFoodFirstPercent != null)
            {
                txtFoodFirstPercent.Dispose();
                txtFoodFirstPercent = null;
            }

            if (txtFoodSecondPercent != null)
            {
                txtFoodSecondPercent.Dispose();
                txtFoodSecondPercent = null;
            }

            if (txtFoodThirdPercent != null)
            {
                txtFoodThirdPercent.Dispose();
                txtFoodThirdPercent = null;
            }

            if (imgFoodFirst != null)
            {
                imgFoodFirst.Dispose();
                imgFoodFirst = null;
            }

            if (imgFoodSecond != null)
            {
                imgFoodSecond.Dispose();
                imgFoodSecond = null;
            }

            if (imgFoodThird != null)
            {
                imgFoodThird.Dispose();
                imgFoodThird = null;
            }

            // Activity section widgets.
            if (txtSportTitle != null)
            {
                txtSportTitle.Dispose();
                txtSportTitle = null;
            }

            if (txtSportContent != null)
            {
                txtSportContent.Dispose();
                txtSportContent = null;
            }

            if (txtSportLightTitle != null)
            {
                txtSportLightTitle.Dispose();
                txtSportLightTitle = null;
            }

            if (txtSportLightValue != null)
            {
                txtSportLightValue.Dispose();
                txtSportLightValue = null;
            }

            if (txtSportLightPercent != null)
            {
                txtSportLightPercent.Dispose();
                txtSportLightPercent = null;
            }

            if (txtSportLightSummary != null)
            {
                txtSportLightSummary.Dispose();
                txtSportLightSummary = null;
            }

            if (txtSportMiddleTitle != null)
            {
                txtSportMiddleTitle.Dispose();
                txtSportMiddleTitle = null;
            }

            if (txtSportMiddleValue != null)
            {
                txtSportMiddleValue.Dispose();
                txtSportMiddleValue = null;
            }

            if (txtSportMiddlePercent != null)
            {
                txtSportMiddlePercent.Dispose();
                txtSportMiddlePercent = null;
            }

            if (txtSportMiddleSummary != null)
            {
                txtSportMiddleSummary.Dispose();
                txtSportMiddleSummary = null;
            }

            if (txtSportHeavyTitle != null)
            {
                txtSportHeavyTitle.Dispose();
                txtSportHeavyTitle = null;
            }

            if (txtSportHeavyValue != null)
            {
                txtSportHeavyValue.Dispose();
                txtSportHeavyValue = null;
            }

            if (txtSportHeavyPercent != null)
            {
                txtSportHeavyPercent.Dispose();
                txtSportHeavyPercent = null;
            }

            if (txtSportHeavySummary != null)
            {
                txtSportHeavySummary.Dispose();
                txtSportHeavySummary = null;
            }

            // Medicine section widgets.
            if (txtDrugTitle != null)
            {
                txtDrugTitle.Dispose();
                txtDrugTitle = null;
            }

            if (txtDrugOnTimeTitle != null)
            {
                txtDrugOnTimeTitle.Dispose();
                txtDrugOnTimeTitle = null;
            }

            if (txtDrugOnTimeValue != null)
            {
                txtDrugOnTimeValue.Dispose();
                txtDrugOnTimeValue = null;
            }

            if (txtDrugOnTimePercent != null)
            {
                txtDrugOnTimePercent.Dispose();
                txtDrugOnTimePercent = null;
            }

            if (txtDrugOnTimeSummary != null)
            {
                txtDrugOnTimeSummary.Dispose();
                txtDrugOnTimeSummary = null;
            }

            if (txtDrugAfterWareTitle != null)
            {
                txtDrugAfterWareTitle.Dispose();
                txtDrugAfterWareTitle = null;
            }

            if (txtDrugAfterWareValue != null)
            {
                txtDrugAfterWareValue.Dispose();
                txtDrugAfterWareValue = null;
            }

            if (txtDrugAfterWarePercent != null)
            {
                txtDrugAfterWarePercent.Dispose();
                txtDrugAfterWarePercent = null;
            }

            if (txtDrugAfterWareSummary != null)
            {
                txtDrugAfterWareSummary.Dispose();
                txtDrugAfterWareSummary = null;
            }

            if (txtDrugForgotTitle != null)
            {
                txtDrugForgotTitle.Dispose();
                txtDrugForgotTitle = null;
            }

            if (txtDrugForgotValue != null)
            {
                txtDrugForgotValue.Dispose();
                txtDrugForgotValue = null;
            }

            if (txtDrugForgotPercent != null)
            {
                txtDrugForgotPercent.Dispose();
                txtDrugForgotPercent = null;
            }

            if (txtDrugForgotSummary != null)
            {
                txtDrugForgotSummary.Dispose();
                txtDrugForgotSummary = null;
            }

            if (txtDrugAdjustTitle != null)
            {
                txtDrugAdjustTitle.Dispose();
                txtDrugAdjustTitle = null;
            }

            if (txtDrugAdjustValue != null)
            {
                txtDrugAdjustValue.Dispose();
                txtDrugAdjustValue = null;
            }

            if (txtDrugAdjustPercent != null)
            {
                txtDrugAdjustPercent.Dispose();
                txtDrugAdjustPercent = null;
            }

            if (txtDrugAdjustSummary != null)
            {
                txtDrugAdjustSummary.Dispose();
                txtDrugAdjustSummary = null;
            }

        }

        /// <summary>
        /// Runs on every start or end change in the picker, and possibly when OnCreate seeds it.
        /// The reply comes back later through HealthAnalysisUpdated, not as a return value.
        /// </summary>
        void onDateStartOrEndChanged(object sender, EventArgs e)
        {
            // The picker holds local times. For example, local midnight at UTC+8 becomes 16:00 UTC
            // on the previous day before it reaches the model.
            var start = selectDateRangeLayout.DateStart.ToUniversalTime();
            var end = selectDateRangeLayout.DateEnd.ToUniversalTime();
            model.getHealthAnalysis(start, end);
        }


        /// <summary>
        /// Repaints every section from model.HealthAnalysis. Each value falls back to emptyText
        /// when its part of the analysis is missing, and the pagers are shown or hidden by target
        /// condition and data.
        /// </summary>
        void updateView()
        {
            // Widgets may only be changed on Android's UI thread. RunOnUiThread runs the block at
            // once when already there, or posts it otherwise, so this works whatever thread raised
            // HealthAnalysisUpdated.
            RunOnUiThread(() =>
            {
                // May be null. Every read below goes through ?. or a null check, so a null
                // analysis turns each value label into "--" instead of throwing.
                var analysis = model.HealthAnalysis;
                // defaultText is passed as the second argument of each AppCore.format call.
                // emptyText is shown when a section or entry is absent.
                var defaultText = "0";
                var emptyText = "--";

                // The same analysis object is read under a section name for each block below.
                var bgAnalysis = analysis;
                // Receives the analysis, even if null, together with the owner from the model
                // before its visibility is decided.
                bgHealthAnalysisViewPager.setBGAnalysis(bgAnalysis, model.Owner);
                // Shown for a BloodSugar target even without data. Otherwise it is shown only if
                // any of bg_ac, bg_pc or bg_other is present, so a BloodPressure user with no
                // glucose readings does not see the BG pager.
                bgHealthAnalysisViewPager.Visibility = model.UserTargetdisease == UserTargetdisease.BloodSugar
                    || (bgAnalysis?.bg_ac != null)
                    || bgAnalysis?.bg_pc != null
                    || bgAnalysis?.bg_other != null
                    ? ViewStates.Visible : ViewStates.Gone;

                var bpAnalysis = analysis;
                // Unlike the BG pager, this one receives only the analysis.
                bpHealthAnalysisViewPager.setBPAnalysis(bpAnalysis);
                // Shown for a BloodPressure target, or when bp_sys or bp_dia is present. Otherwise
                // it is Gone.
                bpHealthAnalysisViewPager.Visibility = model.UserTargetdisease == UserTargetdisease.BloodPressure
                    || (bpAnalysis?.bp_sys != null)
                    || (bpAnalysis?.bp_dia != null)
                    ? ViewStates.Visible : ViewStates.Gone;

                var mood = analysis;

                // NaN marks a missing mood value. It shows as "--" rather than being passed to
                // AppCore.format.
                txtGoodMoodValue.Text = mood != null && !double.IsNaN(mood.emotion_forward)
                    ? AppCore.format(mood.emotion_forward, defaultText) : emptyText;
                txtBadMoodValue.Text = mood != null && !double.IsNaN(mood.emotion_reverse)
                    ? AppCore.format(mood.emotion_reverse, defaultText) : emptyText;
                // Weights change only when both values are numbers; otherwise the bars keep their
                // previous weights. For example, forward 70 and reverse 30 give the good bar
                // weight 70 and the bad bar weight 30, a 7:3 split between them.
                if (mood != null && !double.IsNaN(mood.emotion_forward) && !double.IsNaN(mood.emotion_reverse))
                {
                    (viewGoodMoodBar.LayoutParameters as LinearLayout.LayoutParams).Weight = (float)(mood?.emotion_forward);
                    (viewBadMoodBar.LayoutParameters as LinearLayout.LayoutParams).Weight = (float)(mood?.emotion_reverse);
                }

                // The first three diet entries fill the three rows in list order. With two
                // entries, the third value shows "--".
                var food = analysis?.diet;
                txtFoodFirstValue.Text = food != null && food.Count>0 ? AppCore.format(food[0].percent, defaultText) : emptyText;
                txtFoodSecondValue.Text = food != null && food.Count>1 ? AppCore.format(food[1].percent, defaultText) : emptyText;
                txtFoodThirdValue.Text = food != null && food.Count > 2 ? AppCore.format(food[2].percent, defaultText) : emptyText;

                // Each entry's type is used as a key twice: passed to core.lang for the title and
                // to getFoodIcon for the image. For example, "VEGETABLES" gives
                // core.lang("VEGETABLES") and ic_vegetable_food.
                var title0 = food != null && food.Count > 0 ? food[0].type : core.lang("ANALYSIS_FOOD_TYPE_EMPTY");
                var title1 = food != null && food.Count>1 ? food[1].type : core.lang("ANALYSIS_FOOD_TYPE_EMPTY");
                var title2 = food != null && food.Count > 2 ? food[2].type : core.lang("ANALYSIS_FOOD_TYPE_EMPTY");
                txtFoodFirstTitle.Text = core.lang(title0);
                txtFoodSecondTitle.Text = core.lang(title1);
                txtFoodThirdTitle.Text = core.lang(title2);
                imgFoodFirst.SetImageResource(getFoodIcon(title0));
                imgFoodSecond.SetImageResource(getFoodIcon(title1));
                imgFoodThird.SetImageResource(getFoodIcon(title2));
                // All three icons become visible whenever the diet list exists, whatever its
                // length. For a one-entry list, the second and third icons get the 0 that
                // getFoodIcon returns for the empty-type text.
                imgFoodFirst.Visibility = food != null ? ViewStates.Visible : ViewStates.Gone;
                imgFoodSecond.Visibility = food != null ? ViewStates.Visible : ViewStates.Gone;
                imgFoodThird.Visibility = food != null ? ViewStates.Visible : ViewStates.Gone;


                // Activity levels may each be null on their own, and each row falls back to "--"
                // separately.
                var activity = analysis;
                var active1 = activity?.activity_mild;
                var active2 = activity?.activity_moderate;
                var active3 = activity?.activity_severe;
                // The average steps are formatted whenever the analysis exists, even if all three
                // activity levels are missing.
                var step = activity != null ? AppCore.format(activity.step_avg, defaultText) : emptyText;
                txtSportContent.Text = string.Format(core.lang("AVERAGE_STEP_PER_DAY"), step);

                txtSportLightValue.Text = active1 != null ? AppCore.format(active1.percent, defaultText) : emptyText;
                txtSportMiddleValue.Text = active2 != null ? AppCore.format(active2.percent, defaultText) : emptyText;
                txtSportHeavyValue.Text = active3 != null ? AppCore.format(active3.percent, defaultText) : emptyText;

                // Minutes per level fill the ANALYSIS_SPORT_VALUE_FORMAT summary line of that
                // level.
                var min1 = active1 != null ? AppCore.format(active1.min, defaultText) : emptyText;
                var min2 = active2 != null ? AppCore.format(active2.min, defaultText) : emptyText;
                var min3 = active3 != null ? AppCore.format(active3.min, defaultText) : emptyText;
                txtSportLightSummary.Text = string.Format(core.lang("ANALYSIS_SPORT_VALUE_FORMAT"), min1);
                txtSportMiddleSummary.Text = string.Format(core.lang("ANALYSIS_SPORT_VALUE_FORMAT"), min2);
                txtSportHeavySummary.Text = string.Format(core.lang("ANALYSIS_SPORT_VALUE_FORMAT"), min3);

                // The four medicine categories are read separately, so a missing one shows "--"
                // while the others show values.
                var medicine = analysis;
                var medicine_ontime = medicine?.medicine_on_time;
                var medicine_afterware = medicine?.medicine_after_ware;
                var medicine_forget = medicine?.medicine_forget;
                var medicine_adjust = medicine?.medicine_adjust;
                txtDrugOnTimeValue.Text = medicine_ontime != null ? AppCore.format(medicine_ontime.percent, defaultText) : emptyText;
                txtDrugAfterWareValue.Text = medicine_afterware != null ? AppCore.format(medicine_afterware.percent, defaultText) : emptyText;
                txtDrugForgotValue.Text = medicine_forget != null ? AppCore.format(medicine_forget.percent, defaultText) : emptyText;
                txtDrugAdjustValue.Text = medicine_adjust != null ? AppCore.format(medicine_adjust.percent, defaultText) : emptyText;

                // Counts for the summary lines use the same null fallback as the percent values
                // above.
                var count_ontime = medicine_ontime != null ? AppCore.format(medicine_ontime.count, defaultText) : emptyText;
                var count_afterware = medicine_afterware != null ? AppCore.format(medicine_afterware.count, defaultText) : emptyText;
                var count_forget = medicine_forget != null ? AppCore.format(medicine_forget.count, defaultText) : emptyText;
                var count_adjust = medicine_adjust != null ? AppCore.format(medicine_adjust.count, defaultText) : emptyText;

                txtDrugOnTimeSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), count_ontime);
                txtDrugAfterWareSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), count_afterware);
                txtDrugForgotSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), count_forget);
                txtDrugAdjustSummary.Text = string.Format(core.lang("ANALYSIS_DRUG_VALUE_FORMAT"), count_adjust);

            });
        }

        /// <summary>
        /// Maps a diet type key to its icon drawable. Matching is exact and case-sensitive. Any
        /// other string, including null or the localized empty-type text, reaches the default case
        /// and returns 0.
        /// </summary>
        int getFoodIcon(string type)
        {
            switch (type)
            {
                case "STAPLE_FOOD": return Resource.Drawable.ic_staple_food;
                case "MEATS_AND_PROTEIN": return Resource.Drawable.ic_meat_food;
                case "VEGETABLES": return Resource.Drawable.ic_vegetable_food;
                case "FRUITS": return Resource.Drawable.ic_fruit_food;
                case "MILK": return Resource.Drawable.ic_milk_food;
                case "FATS_AND_OILS": return Resource.Drawable.ic_oil_food;
                default: return 0;
            }
        }
    }

}
