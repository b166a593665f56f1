/*
 * Shows the first BMR value of the current day as a headline, with its date, unit and status, and
 * lists the day's values, all taken from a history view model that the hosting activity supplies.
 * OnAttach picks up the model, and OnCreateView subscribes to its DataUpdated event, sets the day
 * duration, binds the views and asks for today's data. Every update redraws through updateView,
 * which hands its work to the UI thread. OnResume asks for today's data again, waiting a second
 * first if an activity result has just arrived. OnDestroyView unsubscribes and releases the list
 * view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Android.Support.V4.App;

using galratro.application;
using galratro.domain;

using static Android.Support.V4.View.ViewPager;

namespace galratro.droid
{
    public class BMRDailyFragment : Android.Support.V4.App.Fragment
    {
        private TextView txtDate;
        private TextView txtTemperature;
        private TextView txtUnit;
        private TextView txtLevel;
        private TextView txtTimeTitle;
        private TextView txtTemperatureTitle;
        private TextView txtEmtpy;
        private ImageView imgTemperature;
        private ListView lvValues;
        private RelativeLayout rlEmptyValue;
        private RelativeLayout rlLastValues;

        //ViewModel
        private MeasureValueHistoryViewModel<BMR> model;
        private IList<String> noMeasureValueList;
        private AppCore core;
        private List<BMR> values;
        public const String EXTRA_OWNER = "hid";
        private String hid;

        private RelativeLayout _loadingView;

        /// <summary>
        /// Set by OnActivityResult and cleared by OnResume's continuation; while set, the reload in
        /// OnResume waits 1000 ms instead of 0.
        /// </summary>
        private bool isFromOmron;

        public override void OnAttach(Android.Content.Context context)
        {
            base.OnAttach(context);
            if (context is IHistoryViewModelProvider)
            {
                // Because of the as casts, model stays null unless the context implements
                // IHistoryViewModelProvider and its model is a BMRHistoryViewModel; OnCreateView
                // and the later handlers rely on model being set.
                this.model = (context as IHistoryViewModelProvider).model as BMRHistoryViewModel;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            MeasureValueHistoryActivity<BloodPressure>.deviceId = DeviceIdentifier.BMR.ToString();

            core = ApplicationCore.instance;
            // Use this to return your custom view for this Fragment
            View view = inflater.Inflate(Resource.Layout.fragment_bmr_daily, container, false);
            core = ApplicationCore.instance;

            _loadingView = view.FindViewById<RelativeLayout>(Resource.Id.loading_view);
            // The handler is attached and initUI binds the views before today() runs, so any
            // update that call raises finds both the handler and the views in place.
            model.DataUpdated += DataUpdated;
            model.DurationType = Duration.Day;
            this.initUI(view);

            model.today();
            return view;
        }

        /// <summary>
        /// Redraws for every update type; on "clear" it redraws first and then asks the model to
        /// reload its values.
        /// </summary>
        private void DataUpdated(object sender, DataUpdatedEventArgs e)
        {
            this.updateView();
            if (e.UpdateType == "clear")
            {
                this.model.reload();
            }
        }

        private void initUI(View view)
        {
            txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
            txtTemperature = view.FindViewById<TextView>(Resource.Id.txtTemperature);
            txtUnit = view.FindViewById<TextView>(Resource.Id.txtUnit);

            imgTemperature = view.FindViewById<ImageView>(Resource.Id.imgTemperature);
            lvValues = view.FindViewById<ListView>(Resource.Id.lvValues);
            txtLevel = view.FindViewById<TextView>(Resource.Id.txtLevel);
            rlEmptyValue = view.FindViewById<RelativeLayout>(Resource.Id.rlEmptyValue);
            rlLastValues = view.FindViewById<RelativeLayout>(Resource.Id.rlLastValues);

            txtTimeTitle = view.FindViewById<TextView>(Resource.Id.txtTimeTitle);
            txtTemperatureTitle = view.FindViewById<TextView>(Resource.Id.txtTemperatureTitle);
            txtEmtpy = view.FindViewById<TextView>(Resource.Id.txtEmtpy);
            // Fills the titles, labels and empty state right away, before any data has arrived.
            this.updateView();
        }

        /// <summary>
        /// Returns true when the package manager finds the named package; any exception from the
        /// lookup, of whatever kind, counts as not installed.
        /// </summary>
        private bool IsOmronConnectInstalled()
        {
            var packageName = "jp.co.omron.healthcare.omron_connect";

            var installed = false;
            try
            {
                this.Context.PackageManager.GetPackageInfo(packageName, Android.Content.PM.PackageInfoFlags.Activities);
                installed = true;
            }
            catch
            {
                installed = false;
            }
            return installed;
        }

        public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The flag is set for every result, whatever the request or result code.
            this.isFromOmron = true;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The delay is 1000 ms after an activity result and 0 ms otherwise. The continuation
            // runs on a pool thread, which is why updateView hands its drawing to RunOnUiThread.
            // The flag is cleared only after the delay, so a second resume within that second also
            // waits.
            Task.Delay(this.isFromOmron ? 1000 : 0).ContinueWith((_) =>
            {
                model.today();
                this.isFromOmron = false;
            });
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // The null check lets a repeated call pass safely. The adapter is detached and the
            // view disposed before the field is cleared.
            if (lvValues != null)
            {
                lvValues.Adapter = null;
                lvValues.Dispose();
                lvValues = null;
            }
            // Unsubscribing stops the model from calling updateView once the views are gone.
            model.DataUpdated -= DataUpdated;
            this.core = null;
        }

        private int getIcon(BMRCondition condition)
        {
            return Resource.Drawable.icon_nodatas;
        }

        /// <summary>
        /// The work runs inside RunOnUiThread because callers such as the OnResume continuation are
        /// off the UI thread. The first entry of model.values drives the headline date, value, unit
        /// and colour. With an empty list the headline shows "--", the localized BMR unit and a
        /// fixed fallback colour.
        /// </summary>
        private void updateView()
        {
            Activity.RunOnUiThread(() =>
            {
                lvValues.Adapter = new MoreFeatureAdapter<BMR>(this.Activity, this.model.values, this.core);
                bool hasItem = this.model.values.Count > 0;
                Color color = hasItem ? Color.ParseColor(core.colorForGraph(this.model.values[0])) : Color.ParseColor("#4dbc00");
                txtDate.Text = hasItem ? AppCore.format(this.model.values[0].date_time, "MM/dd HH:mm") : String.Empty;
                txtTemperature.Text = hasItem ? AppCore.format(this.model.values[0].bmr, "0.#") : "--";
                txtTemperature.SetTextColor(color);
                txtUnit.Text = hasItem ? this.model.values[0].unit.ToString() : core.lang("BMR_UNIT");
                txtUnit.SetTextColor(color);

                txtTimeTitle.Text = core.lang("Time");
                txtTemperatureTitle.Text = "BMR";
                txtEmtpy.Text = core.lang("MSG_VALUES_IS_EMPTY");

                // With no values, the empty panel is shown and the last-values block is made
                // Invisible rather than Gone, so it keeps its space. The method returns before any
                // status image is set.
                if (!hasItem)
                {
                    rlEmptyValue.Visibility = ViewStates.Visible;
                    rlLastValues.Visibility = ViewStates.Invisible;
                    return;
                }
                rlEmptyValue.Visibility = ViewStates.Gone;
                rlLastValues.Visibility = ViewStates.Visible;
                String textStatus = "";

                Android.Graphics.Drawables.Drawable img = null;
                // The only case is default, so every value gets the neutral image and the normal
                // status text.
                switch (this.model.values[0])
                {
                    default:
                        img = this.Resources.GetDrawable(Resource.Drawable.img_temperpature_neutral);
                        textStatus = core.lang("BMR_STATUS_NORMAL");
                        break;
                }

                this.imgTemperature.SetImageDrawable(img);
                this.txtLevel.Text = textStatus;
                this.txtLevel.SetBackgroundColor(color);
            });
        }
    }
}
