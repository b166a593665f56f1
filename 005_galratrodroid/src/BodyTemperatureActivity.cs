/*
 * Shows one user's body temperature history: the latest reading with its unit, colour and normal,
 * high or low status, a list of readings, and a toolbar menu that jumps to other measurement
 * history screens. OnCreate reads the owner's HID from the intent and wires the view model's
 * Loading, Loaded and DataUpdated events to the loading overlay and updateView. It then builds the
 * toolbar and views before asking for this month's data. OnResume calls initialize on the model
 * and OnPause calls release, so the pair runs around each visible period. Each handler that
 * touches views goes through RunOnUiThread, so the events can be raised from any thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Views;
using Android.Support.V4.View;
using System.Collections.Generic;
using Java.Lang;
using galratro.droid.Helpers;

namespace galratro.droid
{
    /// <summary>
    /// Temperature screen; the other history screens in the menu are reached through
    /// UIHelper.findHistoryActivity.
    /// </summary>
    [Activity(Label = "BodyTemperatureActivity")]
    public class BodyTemperatureActivity : ActivityBase
    {
        private TextView txtDate;
        private TextView txtTemperature;
        private TextView txtUnit;
        private TextView txtLevel;
        private TextView txtTimeTitle;
        private TextView txtTemperatureTitle;
        private TextView txtEmtpy;
        private ImageView imgTemperature;
        private ListView lvTemperature;
        private RelativeLayout rlEmptyValue;
        private RelativeLayout rlLastValues;
        /// <summary>
        /// Holds the readings shown; updateView treats values[0] as the reading to display at the
        /// top.
        /// </summary>
        private MeasureValueHistoryViewModel<BodyTemperature> model;
        /// <summary>
        /// Keys of measurement kinds without data, such as "BLOOD_SUGAR". A menu entry whose key is
        /// in this list is disabled. The list comes from the intent extra, or is computed in
        /// OnCreate when that extra is absent.
        /// </summary>
        private IList<string> noMeasureValueList;
        private AppCore core;
        /// <summary>
        /// Intent extra key for the owner's HID; it is read in OnCreate and forwarded when
        /// switching to another history screen.
        /// </summary>
        public const string EXTRA_OWNER = "hid";
        private string hid;

        /// <summary>
        /// Overlay shown while the model reports Loading and hidden again on Loaded.
        /// </summary>
        private RelativeLayout _loadingView;

        /// <summary>
        /// The menu buttons and icons below are reassigned each time the popup is built.
        /// onOverviewMenuItem compares the sender against these fields to find the chosen
        /// measurement type.
        /// </summary>
        private Button btnBG;
        private Button btnBP;
        private Button btnPulse;
        private Button btnStep;
        private Button btnBMI;
        private Button btnBodyfat;
        private Button btnTemperature;
        private Button btnOffFat;
        private Button btnBMR;
        private Button btnMuscleRatio;

        private ImageView imgBG;
        private ImageView imgBP;
        private ImageView imgPulse;
        private ImageView imgStep;
        private ImageView imgBMI;
        private ImageView imgBodyfat;
        private ImageView imgBodyTemperature;
        private ImageView imgOffFat;
        private ImageView imgBMR;
        private ImageView imgMuscleRatio;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
    
            core = ApplicationCore.instance;

            hid = this.Intent.GetStringExtra(EXTRA_OWNER);

            model = new MeasureValueHistoryViewModel<BodyTemperature>
                (ApplicationCore.instance);
            // The owner is set before any handler is attached or data is requested, so every load
            // runs for the user named by the HID extra.
            model.Owner = core.userWithHID(hid);

            model.Loading += delegate (object sender, EventArgs e)
            {
                showLoading();
            };

            model.Loaded += delegate (object sender, EventArgs e)
            {
                hideLoading();
            };
            // On a "clear" update the view is redrawn first and reload() is called afterwards, so
            // the screen shows the cleared state until the model reports new data.
            model.DataUpdated +=delegate(object sender, DataUpdatedEventArgs e)
            {
                updateView();
                if (e.UpdateType == "clear")
                {
                    model.reload();
                }
            };

            

            // Must come before any FindViewById call, since those look up views in this layout.
            SetContentView(Resource.Layout.temperature);
            _loadingView = FindViewById<RelativeLayout>(Resource.Id.loading_view);

            noMeasureValueList = this.Intent.GetStringArrayListExtra("noMeasureValueList");


            // Without the extra, a temporary HealthOverviewStatusViewModel computes the missing
            // kinds for this HID and is disposed once its list has been copied.
            if(noMeasureValueList == null)
            {
                var vm = new HealthOverviewStatusViewModel(core, hid);
                vm.updateMeasureList();
                noMeasureValueList = vm.NotMeasureValues;
                vm.Dispose();
            }
                      
            // initUI has to run before thisMonth, because updateView, which DataUpdated triggers,
            // uses the view fields that initUI sets.
            initToolbar();
            initUI();
            model.thisMonth();
        }


        protected override void OnResume()
        {
            base.OnResume();

            // The page is tracked with both analytics services on every resume, not only on first
            // creation.
            GAService.GetInstance().TrackAppPage(model.PageName);
            FAService.GetInstance().TrackAppPage(this, model.PageName, this.Class.ToString());

            // Paired with release() in OnPause, so the model is initialized again each time the
            // screen returns to the foreground.
            model.initialize();

        
        }

        protected override void OnPause()
        {
            base.OnPause();

            model.release();
        }

        private void showLoading()
        {
            RunOnUiThread(() =>
            {

                // Makes the overlay visible and disables the whole layout tree, so taps are
                // ignored while data loads.
                _loadingView.Visibility = (this._loadingView.Visibility == ViewStates.Visible) ? this._loadingView.Visibility : ViewStates.Visible;
                this.enableDisableView(this.getRootView(), false);
            });
        }

     

        private ViewGroup getRootView()
        {
            // The first child of the content frame is the root of the layout passed to
            // SetContentView.
            return (ViewGroup)((ViewGroup)this.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
        }

        private void hideLoading()
        {
            RunOnUiThread(() =>
            {
                _loadingView.Visibility = ViewStates.Gone;
                enableDisableView(this.getRootView(), true);
               

            });
        }


       /// <summary>
       /// Sets the flag on the view itself, then recurses into every child of a ViewGroup, so
       /// nested controls are disabled or re-enabled as well.
       /// </summary>
       private void enableDisableView( View view,bool enabled)
        {
            view.Enabled = enabled;

            if (view is ViewGroup)
            {
                ViewGroup group = (ViewGroup)view;

                for (int idx = 0; idx < group.ChildCount; idx++)
                {
                    enableDisableView(group.GetChildAt(idx), enabled);
                }
            }
        }

        private void initToolbar()
        {
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            var btnMenu = toolbar.FindViewById<Button>(Resource.Id.btnMenuTitle);
            btnMenu.Text = getTitle(typeof(BodyTemperature));
            btnMenu.Click += showPopupWindow;
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
        }


        /// <summary>
        /// Builds a fresh popup menu on every tap, with one button and one icon for each
        /// measurement kind. The current kind (temperature) is shown as selected and cannot be
        /// picked.
        /// </summary>
        public void showPopupWindow(object sender, EventArgs e)
        {
            View popUpView = this.LayoutInflater.Inflate(Resource.Layout.more_feature_overview_menu, null); // inflating popup layout

            btnBG = popUpView.FindViewById<Button>(Resource.Id.btnBoodSugar);
            btnBP = popUpView.FindViewById<Button>(Resource.Id.btnBloodPressure);
            btnPulse = popUpView.FindViewById<Button>(Resource.Id.btnPulse);
            btnStep = popUpView.FindViewById<Button>(Resource.Id.btnStep);
            btnBMI = popUpView.FindViewById<Button>(Resource.Id.btnBMI);
            btnBodyfat = popUpView.FindViewById<Button>(Resource.Id.btnBodyFat);
            btnTemperature = popUpView.FindViewById<Button>(Resource.Id.btnBodyTemperature);
            btnOffFat = popUpView.FindViewById<Button>(Resource.Id.btnOffFat);
            btnBMR = popUpView.FindViewById<Button>(Resource.Id.btnBMR);
            btnMuscleRatio = popUpView.FindViewById<Button>(Resource.Id.btnMuscleRatio);

            imgBG = popUpView.FindViewById<ImageView>(Resource.Id.imgBoodSugar);
            imgBP = popUpView.FindViewById<ImageView>(Resource.Id.imgBloodPressure);
            imgPulse = popUpView.FindViewById<ImageView>(Resource.Id.imgPulse);
            imgStep = popUpView.FindViewById<ImageView>(Resource.Id.imgStep);
            imgBMI = popUpView.FindViewById<ImageView>(Resource.Id.imgBMI);
            imgBodyfat = popUpView.FindViewById<ImageView>(Resource.Id.imgBodyFat);
            imgBodyTemperature = popUpView.FindViewById<ImageView>(Resource.Id.imgBodyTemperature);
            imgOffFat = popUpView.FindViewById<ImageView>(Resource.Id.imgOffFat);
            imgBMR = popUpView.FindViewById<ImageView>(Resource.Id.imgBMR);
            imgMuscleRatio = popUpView.FindViewById<ImageView>(Resource.Id.imgMuscleRatio);

            setMenuButtonView(btnBG, imgBG, typeof(BloodSugar),!noMeasureValueList.Contains("BLOOD_SUGAR"));
            setMenuButtonView(btnBP, imgBP, typeof(BloodPressure), !noMeasureValueList.Contains("BLOOD_PRESSURE"));
            setMenuButtonView(btnPulse, imgPulse, typeof(Pulse), !noMeasureValueList.Contains("PULSE"));
            // The Step entry checks the "STEP" key, so whether Step is enabled
            // follows the step data.
            setMenuButtonView(btnStep, imgStep, typeof(Step), !noMeasureValueList.Contains("STEP"));
            setMenuButtonView(btnBMI, imgBMI, typeof(BMI), !noMeasureValueList.Contains("BMI"));
            setMenuButtonView(btnBodyfat, imgBodyfat, typeof(BodyFat), !noMeasureValueList.Contains("BODY_FAT"));
            setMenuButtonView(btnTemperature, imgBodyTemperature, typeof(BodyTemperature), !noMeasureValueList.Contains("BODY_TEMPERATURE"));
            setMenuButtonView(btnOffFat, imgOffFat, typeof(OffFat), !noMeasureValueList.Contains("OFF_FAT"));
            setMenuButtonView(btnBMR, imgBMR, typeof(BMR), !noMeasureValueList.Contains("BMR"));
            setMenuButtonView(btnMuscleRatio, imgMuscleRatio, typeof(MuscleRatio), !noMeasureValueList.Contains("MUSCLE_RATIO"));



            // Density turns the -75 dp horizontal offset into pixels: at density 2.0 the popup is
            // shifted 150 px to the left of the button.
            var density = Android.Content.Res.Resources.System.DisplayMetrics.Density;


            PopupWindow popupWindow = new PopupWindow(popUpView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            // Focusable so the popup takes input focus while it is open; the transparent drawable
            // leaves only the inflated layout visible.
            popupWindow.Focusable = true;
            popupWindow.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
      


          
               RunOnUiThread(() =>
               {
               popupWindow.ShowAsDropDown(sender as Button, (int)(-75 *  density), 0); // showing popup 
               });


        }

        /// <summary>
        /// A button is enabled only if its type is not BodyTemperature, the model has a device for
        /// the type, and the type's key is missing from noMeasureValueList. For example, BMI with a
        /// device but "BMI" in the list stays disabled. Only the BodyTemperature icon is made
        /// visible, marking the current screen. OffFat and BMR get smaller 9 sp text.
        /// </summary>
        private void setMenuButtonView(Button btn,ImageView img, Type type,bool hasData)
        {
            btn.Text = getTitle(type);
            btn.Enabled = typeof(BodyTemperature) != type && model.hasDeviceforValue(type) && hasData;
            if(type == typeof(OffFat) || type == typeof(BMR))
            {
                btn.SetTextSize(Android.Util.ComplexUnitType.Sp, 9);
            }
            btn.Click += onOverviewMenuItem;
            img.Visibility = ((typeof(BodyTemperature) == type) ? ViewStates.Visible : ViewStates.Gone);
        }

        /// <summary>
        /// Maps the tapped button back to its measurement type. A sender that matches no button
        /// leaves type null, and null is then passed to findHistoryActivity.
        /// </summary>
        private void onOverviewMenuItem(object sender, EventArgs e)
        {
            Type type = null;
            if (sender == btnBG)
            {
                type = typeof(BloodSugar);
            }
            else if (sender == btnBP)
            {
                type = typeof(BloodPressure);
            }
            else if (sender == btnPulse)
            {
                type = typeof(Pulse);
            }
            else if (sender == btnStep)
            {
                type = typeof(Step);

            }
            else if (sender == btnBMI)
            {
                type = typeof(BMI);

            }
            else if (sender == btnBodyfat)
            {
                type = typeof(BodyFat);

            }
            else if (sender == btnTemperature)
            {
                type = typeof(BodyTemperature);

            }
            else if (sender == btnOffFat)
            {
                type = typeof(OffFat);

            }
            else if (sender == btnBMR)
            {
                type = typeof(BMR);

            }
            else if (sender == btnMuscleRatio)
            {
                type = typeof(MuscleRatio);

            }

            // The owner's HID is forwarded. ClearTop together with Finish replaces this screen
            // rather than stacking another history screen on top of it.
            var intent = new Intent(this, UIHelper.findHistoryActivity(type));
            intent.PutExtra(EXTRA_OWNER,hid);


            intent.SetFlags(ActivityFlags.ClearTop);
            this.StartActivity(intent);
            this.Finish();

        }


        /// <summary>
        /// Returns the localized title for a measurement type, or an empty string for any type not
        /// listed.
        /// </summary>
        private string getTitle(Type type)
        {
            string title = string.Empty;
            if (type == typeof(BloodPressure))
            {
                title = core.lang("BLOOD_PRESSURE");
            }
            else if (type == typeof(BloodSugar))
            {
                title = core.lang("BLOOD_SUGAR");
            }
            else if (type == typeof(Step))
            {
                title = core.lang("STEP");
            }
            else if (type == typeof(BodyFat))
            {
                title = core.lang("BODY_FAT");
            }
            else if (type == typeof(BMI))
            {
                title = core.lang("BMI");
            }
            else if (type == typeof(Pulse))
            {
                title = core.lang("PULSE");
            }
            else if (type == typeof(BodyTemperature))
            {
                title = core.lang("BODY_TEMPERATURE");
            }
            else if (type == typeof(OffFat))
            {
                title = core.lang("OFF_FAT");
            }
            else if (type == typeof(BMR))
            {
                title = core.lang("BMR");
            }
            else if (type == typeof(MuscleRatio))
            {
                title = core.lang("MUSCLE_RATIO");
            }
            return title;
        }


        private void initUI()
        {

            txtDate = FindViewById<TextView>(Resource.Id.txtDate);
            txtTemperature = FindViewById<TextView>(Resource.Id.txtTemperature);
            txtUnit = FindViewById<TextView>(Resource.Id.txtUnit);
            imgTemperature = FindViewById<ImageView>(Resource.Id.imgTemperature);
            lvTemperature = FindViewById<ListView>(Resource.Id.lstTemp);
            txtLevel = FindViewById<TextView>(Resource.Id.txtLevel);
            rlEmptyValue = FindViewById<RelativeLayout>(Resource.Id.rlEmptyValue);
            rlLastValues = FindViewById<RelativeLayout>(Resource.Id.rlLast);
            txtTimeTitle = FindViewById<TextView>(Resource.Id.txtTimeTitle);
            txtTemperatureTitle = FindViewById<TextView>(Resource.Id.txtTemperatureTitle);
            txtEmtpy = FindViewById<TextView>(Resource.Id.emptyValue);

            // Draws the screen once with the model's current values before thisMonth is requested
            // in OnCreate.
            updateView();
        }

        private void updateView()
        {
            RunOnUiThread(() =>
            {

                // A new adapter is created on every update, so the list always reflects
                // model.values as it is at that moment.
                lvTemperature.Adapter = new MoreFeatureAdapter<BodyTemperature>(this, model.values, core);
                bool hasValue = model.values.Count > 0;
                // The colour comes from core.colorForGraph for the first reading. With no readings
                // it falls back to a fixed colour, and this colour is used for the value, the unit
                // and the level badge.
                Android.Graphics.Color color = hasValue ? Android.Graphics.Color.ParseColor(core.colorForGraph(model.values[0])) : Android.Graphics.Color.ParseColor("#4dbc00");

              

                txtDate.Text = hasValue ? AppCore.format(model.values[0].date_time, "MM/dd HH:mm") : string.Empty;
                // The "0.#" format keeps at most one decimal: 37.0 shows as "37" and 36.54 as
                // "36.5".
                txtTemperature.Text = hasValue ? AppCore.format(model.values[0].temperature, "0.#") : "--";
                txtTemperature.SetTextColor(color);

                txtUnit.Text = hasValue ? model.values[0].unit.ToString() : core.lang("BODY_TEMPERATURE_UNIT");
                txtUnit.SetTextColor(color);
                txtTimeTitle.Text = core.lang("Time");
                txtTemperatureTitle.Text = core.lang("BODY_TEMPERATURE");
                txtEmtpy.Text = core.lang("MSG_VALUES_IS_EMPTY");
                // The empty case returns early, so the status icon and level text keep whatever
                // the previous update set.
                if (!hasValue)
                {
                    rlEmptyValue.Visibility = ViewStates.Visible;
                    rlLastValues.Visibility = ViewStates.Gone;
                    return;
                }
                else
                {
                    rlEmptyValue.Visibility = ViewStates.Gone;
                    rlLastValues.Visibility = ViewStates.Visible;
                }



                string strLevel = "";
                Android.Graphics.Drawables.Drawable drawable = null;

                BodyTemperature entity = model.values[0];
                // core.check classifies the reading. A condition outside the three cases leaves
                // the drawable null and the text empty, which clears the icon and the label.
                var condition = this.core.check(entity);
                switch (condition)
                {
                    case BodyTemperatureCondition.Normal:
                        drawable = this.Resources.GetDrawable(Resource.Drawable.icon_temperature_normal);
                        strLevel = core.lang("BODY_TEMPERATURE_STATUS_NORMAL");
                        break;
                    case BodyTemperatureCondition.High:
                        drawable = this.Resources.GetDrawable(Resource.Drawable.icon_temperature_fever);
                        strLevel = core.lang("BODY_TEMPERATURE_STATUS_HIGHER");
                        break;
                    case BodyTemperatureCondition.Low:
                        drawable = this.Resources.GetDrawable(Resource.Drawable.icon_temperature_low);
                        strLevel = core.lang("BODY_TEMPERATURE_STATUS_LOWER");
                        break;
                }
                imgTemperature.SetImageDrawable(drawable);
                txtLevel.Text = strLevel;
                txtLevel.SetBackgroundColor(color);

            });

        }


        /// <summary>
        /// The Home button closes this screen; all other menu items go to the base handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;

            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
