/*
 * Shows one day of muscle ratio readings: a headline with the first value in the model's list, its
 * time, unit and a status label, above a list of all of that day's values. OnAttach takes the
 * MuscleRatioHistoryViewModel from the host activity; OnCreateView subscribes to DataUpdated, sets
 * Duration.Day, binds the views and calls today() to load. Every DataUpdated event leads to
 * updateView, which posts to the UI thread and rebuilds the list adapter. OnResume asks for today
 * again, waiting one second first when an activity result has just arrived.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using galratro.application;
using galratro.domain;
using System.Threading.Tasks;
using V4App = Android.Support.V4.App;

namespace galratro.droid
{
    public class MuscleRatioDailyFragment : V4App::Fragment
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
        private MeasureValueHistoryViewModel<MuscleRatio> model;
        private IList<string> noMeasureValueList;
        private AppCore core;
        private List<BMR> values;
        public const string EXTRA_OWNER = "hid";
        private string hid;
        private RelativeLayout _loadingView;
        /// <summary>
        /// Set by OnActivityResult and cleared once the delayed reload in OnResume has run.
        /// </summary>
        private bool isFromOmron;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            var provider = context as IHistoryViewModelProvider;
            if (provider != null)
            {
                // model stays null when the context is not a provider or holds another model type,
                // and OnCreateView then fails at its first use of model.
                this.model = provider.model as MuscleRatioHistoryViewModel;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Writes the muscle ratio device id into a static field of
            // MeasureValueHistoryActivity<BloodPressure>, shared by all code that reads that
            // closed generic type.
            MeasureValueHistoryActivity<BloodPressure>.deviceId = DeviceIdentifier.MUSCLERATIO.ToString();
            this.core = ApplicationCore.instance;

            View view = inflater.Inflate(Resource.Layout.muscle_ratio_fragment_bmr_daily, container, false);

            core = ApplicationCore.instance;

            //loading view
            this._loadingView = view.FindViewById<RelativeLayout>(Resource.Id.loadingView);

            // Subscribing and setting the day range come before initUI and today(), so the update
            // from the first load reaches DataUpdated; initUI itself draws once from whatever the
            // model already holds.
            model.DataUpdated += DataUpdated;
            model.DurationType = Duration.Day;

            initUI(view);

            model.today();

            return view;
        }

        /// <summary>
        /// Does not switch threads itself; updateView posts its work to the UI thread. A "clear"
        /// update is drawn first and then followed by a reload of the model.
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
            lvValues = view.FindViewById<ListView>(Resource.Id.lvBMR);
            txtLevel = view.FindViewById<TextView>(Resource.Id.txtLevel);
            rlEmptyValue = view.FindViewById<RelativeLayout>(Resource.Id.rlEmptyValue);
            rlLastValues = view.FindViewById<RelativeLayout>(Resource.Id.rlBMRValues);
            txtTimeTitle = view.FindViewById<TextView>(Resource.Id.txtTimeTitle);
            txtTemperatureTitle = view.FindViewById<TextView>(Resource.Id.txtTemperatureTitle);
            txtEmtpy = view.FindViewById<TextView>(Resource.Id.txtEmpty);

            updateView();
        }

        /// <summary>
        /// GetPackageInfo throws when the package named below is not installed, so reaching the
        /// assignment means it is present, and any exception is read as not installed.
        /// </summary>
        private bool IsOmronConnectInstalled()
        {
            string packageName = "jp.co.omron.healthcare.omron_connect";

            bool appInstalled = false;
            try
            {
                Context.PackageManager.GetPackageInfo(packageName, Android.Content.PM.PackageInfoFlags.Activities);
                appInstalled = true;
            }
            catch (Exception e)
            {
                appInstalled = false;
            }
            return appInstalled;
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Makes the next OnResume wait before reloading.
            isFromOmron = true;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The delay is 1000 ms right after an activity result and 0 ms otherwise; ContinueWith
            // runs on a thread-pool thread, so today() is called off the UI thread and
            // updateView's RunOnUiThread moves the resulting redraw back onto it.
            Task.Delay(isFromOmron ? 1000 : 0).ContinueWith(_ =>
            {               
                this.model.today();
                this.isFromOmron = false;
            });
        }

        public override void OnDestroyView()
        {
            // Nulling lvValues and core makes any updateView action still queued return early, and
            // unsubscribing stops further events.
            base.OnDestroyView();
            if (this.lvValues != null)
            {
                this.lvValues.Adapter = null;
                this.lvValues.Dispose();
                this.lvValues = null;
            }

            this.model.DataUpdated -= DataUpdated;
            this.core = null;
        }

        private void updateView()
        {
            // Activity is checked before posting and again inside the action, because the fragment
            // can be detached between the two.
            var activity = this.Activity;
            if (activity == null)
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
                if (this.lvValues == null || this.core == null || this.Activity == null)
                {
                    return;
                }
                // A new adapter is built on every update, over the model's own values list rather
                // than a copy.
                this.lvValues.Adapter = new MoreFeatureAdapter<MuscleRatio>(this.Activity, this.model.values, core);

                bool hasValues = model.values.Count > 0;
                // With no values the headline uses the fallback colour #4dbc00 and shows "--";
                // otherwise core.colorForGraph of the first value tints the number, the unit and
                // the level label.
                Android.Graphics.Color color = hasValues ? Android.Graphics.Color.ParseColor(core.colorForGraph(this.model.values[0])) : Android.Graphics.Color.ParseColor("#4dbc00");

                this.txtDate.Text = hasValues ? AppCore.format(this.model.values[0].date_time, "MM/dd HH:mm") : string.Empty;
                this.txtTemperature.Text = hasValues ? AppCore.format(this.model.values[0].muscle_ratio, "0.#") : "--";
                this.txtTemperature.SetTextColor(color);
                this.txtUnit.Text = hasValues ? this.model.values[0].unit.ToString() : this.core.lang("BMR_UNIT");
                this.txtUnit.SetTextColor(color);
                this.txtTimeTitle.Text = this.core.lang("Time");
                this.txtTemperatureTitle.Text = this.core.lang("MUSCLE_RATIO");
                this.txtEmtpy.Text = this.core.lang("MSG_VALUES_IS_EMPTY");

                // Invisible keeps the headline's space in the layout on an empty day, while Gone
                // removes the empty panel from the layout when values exist.
                if (!hasValues)
                {
                    this.rlEmptyValue.Visibility = ViewStates.Visible;
                    this.rlLastValues.Visibility = ViewStates.Invisible;
                }
                else
                {
                    this.rlEmptyValue.Visibility = ViewStates.Gone;
                    this.rlLastValues.Visibility = ViewStates.Visible;

                    string state = "";
                    Android.Graphics.Drawables.Drawable stateIcon = null;
                    MuscleRatio bMRValue = model.values[0];
                    
                    // The icon and status text are the normal ones whatever bMRValue holds.
                    stateIcon = base.Resources.GetDrawable(Resource.Drawable.bmrnormal);
                    state = core.lang("BMR_STATUS_NORMAL");

                    this.imgTemperature.SetImageDrawable(stateIcon);
                    this.txtLevel.Text = state;
                    this.txtLevel.SetBackgroundColor(color);
                }
            });
        }
    }
}
