/*
 * Shows one day of blood pressure readings as a list and a waterfall chart, and lets the user step
 * to the next or previous period with buttons or horizontal flings. The view model comes from the
 * hosting activity in OnAttach; OnCreateView wires the views, gives the values list to the
 * adapter, subscribes to DataUpdated and sets a daily duration. Each DataUpdated refills that list
 * on the UI thread, and updateView then redraws the chart, range label and empty message. OnResume
 * asks the model for today, waiting longer after a return from the transfer activity that btnOmron
 * starts. Tapping a row highlights it in both chart and list, and the list footer opens a dialog
 * with a reference table.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

using galratro.domain;
using galratro.application;

namespace galratro.droid
{
    public class BloodPressureDailyFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, Android.Views.GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Stays null unless the host implements IHistoryViewModelProvider and its model is a
        /// MeasureValueHistoryViewModel&lt;BloodPressure&gt;, because OnAttach uses an "as" cast.
        /// </summary>
        private MeasureValueHistoryViewModel<BloodPressure> model = null;
        private MeasureValueListAdapter<BloodPressure> adapter = null;

        private AppCore core = null;

        private View view = null;

        private View footer = null;

        private ImageButton btnAfter = null;

        private ImageButton btnBefore = null;

        private Button btnOmron = null;

        private RelativeLayout rlAddButton = null;

        private ListView lvValues = null;

        private TextView txtDuration = null;

        private TextView txtEmpty = null;

        private BPWaterfallChartView BPWaterfallChartView = null;

        private Android.Views.GestureDetector gestureDetector = null;


        /// <summary>
        /// This instance is passed to the adapter when it is built; OnDataUpdated edits it in
        /// place, then calls NotifyDataSetChanged, and updateView reads it for the chart and the
        /// empty message.
        /// </summary>
        private List<BloodPressure> values = null;

        /// <summary>
        /// Set by OnActivityResult and read and reset by the delayed task in OnResume, so it only
        /// affects the resume that follows a result.
        /// </summary>
        private bool isFromOmron = false;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // Any host that does not implement the provider leaves model null; the button and
            // fling handlers check for that, but OnCreateView later uses model directly.
            if (context is IHistoryViewModelProvider)
            {
                this.model = (context as IHistoryViewModelProvider).model as MeasureValueHistoryViewModel<BloodPressure>;
            }
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			// deviceId is a static field on the generic activity type, so this value is shared by
			// every MeasureValueHistoryActivity<BloodPressure>.
			MeasureValueHistoryActivity<BloodPressure>.deviceId = DeviceIdentifier.NEW2_BLOOD_PRESSURE.ToString();

            core = ApplicationCore.instance;

            view = inflater.Inflate(Resource.Layout.blood_pressure_daily, container, false);

			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
			txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
			lvValues = view.FindViewById<ListView>(Resource.Id.lvValues);
			txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);
            this.BPWaterfallChartView = view.FindViewById<BPWaterfallChartView>(Resource.Id.BPWaterfallChartView);

            btnOmron = view.FindViewById<Button>(Resource.Id.btnOmron);
            rlAddButton = view.FindViewById<RelativeLayout>(Resource.Id.rlAddButton);

            // d is the first connected device whose id equals NEW2_BLOOD_PRESSURE, or null when
            // there is none.
            var d = core.ConnectedDevices.Where(x => x.id.Equals(DeviceIdentifier.NEW2_BLOOD_PRESSURE)).FirstOrDefault();
            // The transfer button shows only when both hold: the external app is installed and the
            // blood pressure device is connected.
            if ((IsOmronConnectInstalled())
                && (d != null))
            {
                btnOmron.Visibility = ViewStates.Visible;
            }
            else
            {
                btnOmron.Visibility = ViewStates.Gone;
            }

            // The list is given as parent only for layout parameters (attach is false);
            // AddFooterView then attaches the footer.
            footer = inflater.Inflate(Resource.Layout.standard, lvValues, false);
			footer.FindViewById<TextView>(Resource.Id.lblWhyIsThisStandard).Text = core.lang("WHY_IS_THIS_STANDARD");
			footer.Click += onFooterClick;
            lvValues.AddFooterView(footer);

            // Touches on the root view go to OnTouch, which feeds them to the gesture detector so
            // OnFling can change the period.
            view.SetOnTouchListener(this);
            gestureDetector = new Android.Views.GestureDetector(this);

			btnAfter.Click += (s, e) =>
			{
				if (model == null) return;

				model.next();

				// Unchecks the row that was last tapped, since the list will show another period;
				// selectPos is -1 until a row has been tapped.
				lvValues.SetItemChecked(this.selectPos, false);
			};

			btnBefore.Click += (s, e) =>
			{
				if (model == null) return;

				model.previous();

				lvValues.SetItemChecked(this.selectPos, false);
			};
            
			// The add button is shown only when the signed-in user owns the data being viewed;
			// with a null model it keeps its layout default.
			if (model != null) rlAddButton.Visibility = core.CurrentUser == model.Owner ? ViewStates.Visible : ViewStates.Gone;

            btnOmron.Click += (s, e) =>
            {
                Intent intent = new Intent();
                intent.SetClass(this.Context, typeof(OmronTransferActivity));
                intent.PutExtra("hasNotStartTarnsfer", true);
                intent.PutExtra("omronDeviceIdentifier", DeviceIdentifier.NEW2_BLOOD_PRESSURE.ToString());
                // Request code 0; OnActivityResult does not check the request or result code.
                this.StartActivityForResult(intent, 0);
            };

            adapter = new MeasureValueListAdapter<BloodPressure>(this.Activity, this.values = new List<BloodPressure>(), Resource.Layout.measure_value_daily_item_blood, this.OnItemViewBinding);
            lvValues.Adapter = adapter;

			// Subscribing here is paired with the unsubscribe in OnDestroyView, so each created
			// view has exactly one handler.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Day;
            
            // The chart gets the daily duration before the first updateView so it draws the empty
            // list with the right time scale.
            this.BPWaterfallChartView.Duration = model.DurationType;
            updateView();
            

            return view;
        }

        public override void OnDestroyView()
        {
            if (lvValues != null)
            {
                lvValues.RemoveFooterView(footer);
                lvValues.Adapter = null;

                if (adapter != null)
                {
                    adapter.Dispose();
                    adapter = null;
                }

                lvValues.Dispose();
                lvValues = null;
            }

            btnAfter.Dispose();
            btnAfter = null;

            btnBefore.Dispose();
            btnBefore = null;

			txtDuration.Dispose();
			txtDuration = null;

            view.Dispose();
            view = null;

            core = null;

			// Unsubscribing stops later updates from reaching this fragment once its views are
			// gone.
			model.DataUpdated -= OnDataUpdated;

            base.OnDestroyView();
        }

		// The result will be returned if the device has been added or measured from the Omron service.
		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
            // Set for any result, so the next OnResume waits 1500 ms before asking for today's
            // data.
            isFromOmron = true;
		}

        public override void OnResume()
        {
            base.OnResume();
            // With a delay of 0 the reload still runs as a continuation rather than inline in
            // OnResume; the continuation does not return to the UI thread itself, so OnDataUpdated
            // posts its view work with RunOnUiThread.
            Task.Delay(isFromOmron ? 1500 : 0).ContinueWith(_ => {
                this.model.today();
                isFromOmron = false;
            });
        }

        /// <summary>
		/// Checks whether the omron application is installed.	
		/// </summary>
		/// <returns><c>true</c>, if omron connect is installed, <c>false</c> otherwise.</returns>
		private bool IsOmronConnectInstalled()
        {
            // Checked through the package manager, which throws when the package is missing; the
            // catch turns that and any other exception into false.
            string packageName = "jp.co.omron.healthcare.omron_connect";
            bool isInstalled = false;

            try
            {
                var info = this.Context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                isInstalled = true;
            }
            catch
            {
                isInstalled = false;
            }

            return isInstalled;
        }

        #region model

        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            Activity.RunOnUiThread(() => {
                // The callback can arrive after the fragment has been detached or its view
                // destroyed, when the views used below are gone.
                if (!IsAdded || view == null) return;

                values.Clear();
                // Only "reload" refills the list from model.values; every other update type leaves
                // it empty, so the list and chart show no readings.
                if (e.UpdateType == "reload") values.AddRange(model.values);

                adapter.NotifyDataSetChanged();

                updateView();

                // After a "clear" has been drawn as an empty list, the model is asked to reload.
                if (e.UpdateType == "clear") model.reload();
            });
        }

        #endregion model

        private void OnItemViewBinding(View itemView, object itemValue, int position)
        {
            BloodPressure bloodPressure = itemValue as BloodPressure;

            // Passed to AppCore.format as the format argument for the sys and dia values.
            var DEFAULT_TEXT_VALUE = "0";

            var timeText = itemView.FindViewById<TextView>(Resource.Id.timeText);
            var checkAlertImage = itemView.FindViewById<ImageView>(Resource.Id.checkAlertImage);

            var objBloodPressureSysText = itemView.FindViewById<TextView>(Resource.Id.bloodPressureSysText);
			var objBloodPressureDiaText = itemView.FindViewById<TextView>(Resource.Id.bloodPressureDiaText);

			var objUnitTempText = itemView.FindViewById<TextView>(Resource.Id.unitTempText);
			var btnDiary = itemView.FindViewById<ImageButton>(Resource.Id.btnDiary);

			timeText.Text = AppCore.format(bloodPressure.date_time, "HH:mm");

			checkAlertImage.SetImageResource(getIcon(core.check(bloodPressure)));

			objBloodPressureSysText.Text = AppCore.format(bloodPressure.sys, DEFAULT_TEXT_VALUE);
			objBloodPressureSysText.SetTextColor(Color.ParseColor(core.colorSYS(bloodPressure)));
			objBloodPressureDiaText.Text = AppCore.format(bloodPressure.dia, DEFAULT_TEXT_VALUE);
			objBloodPressureDiaText.SetTextColor(Color.ParseColor(core.colorDIA(bloodPressure)));
			objUnitTempText.Text = bloodPressure.unit;

			// A filled diary id switches to the brand50 icon, otherwise the plain brand icon is
			// used.
			if (!string.IsNullOrEmpty(bloodPressure.diary_id)) btnDiary.SetImageResource(Resource.Drawable.diary_btn_brand50);
			else btnDiary.SetImageResource(Resource.Drawable.diary_btn_brand);
			btnDiary.Visibility = model.Owner == core.CurrentUser ? ViewStates.Visible : ViewStates.Gone;
			// Listeners are set again on every bind, so a recycled row view always acts on the
			// reading it currently shows.
			btnDiary.SetOnClickListener(new MeasureValueListAdapter<MeasureValue>.DiaryButtonClickListener(this.Activity, bloodPressure, model.Owner.Hid));

            itemView.SetOnClickListener(new ListViewItemClickListener(this.onItemViewClicker, bloodPressure));
        }

        private void onItemViewClicker(BloodPressure value)
        {
            // IndexOf returns -1 when the value is no longer in the list, and that index is then
            // passed on to the chart and the list.
            selectPos = values.IndexOf(value);
            BPWaterfallChartView.SelectedItem(selectPos);
            lvValues.SetItemChecked(this.selectPos, true);
        }

		/// <summary>
		/// Gets the state icon.
		/// </summary>
		/// <returns>The state icon.</returns>
		/// <param name="condition">Condition.</param>
		private int getIcon(BloodPressureCondition condition)
        {
            switch (condition)
            {
                case BloodPressureCondition.Normal:
					return Resource.Drawable.blood_pressure_status_normal_past;
                case BloodPressureCondition.Low:
					return Resource.Drawable.blood_pressure_status_low_past;
				case BloodPressureCondition.Light:
					return Resource.Drawable.blood_pressure_status_warning_past;
				case BloodPressureCondition.Heavy:
					return Resource.Drawable.blood_pressure_status_highblood_past;
                default:
					// Any condition other than the four listed falls back to the normal icon.
					return Resource.Drawable.blood_pressure_status_normal_past;
            }
        }

        private void updateView()
        {
            // Each BloodPressure is passed through unchanged as a MeasureValue, because the chart
            // takes a List<MeasureValue>.
            this.BPWaterfallChartView.Values = values.Select<BloodPressure, MeasureValue>(data => { return data; }).ToList();
            this.BPWaterfallChartView.setDateTimeRange(model.Begin, model.End);
			this.BPWaterfallChartView.Invalidate();

            txtDuration.Text = model.Duration;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
			// The empty message is shown only when the current period has no readings.
			txtEmpty.Visibility = values.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
            

        private void onFooterClick(Object sender, EventArgs e)
        {
            Activity.RunOnUiThread(() => {
                Android.App.Dialog alertDialog = new Android.App.Dialog(this.Activity);
                alertDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                alertDialog.SetContentView(Resource.Layout.blood_pressure_standard);
                var lblTitle = alertDialog.FindViewById<TextView>(Resource.Id.lblTitle);
				var lblBloodPressureContents = alertDialog.FindViewById<TextView>(Resource.Id.lblBloodPressureContents);
				var lblDiaText = alertDialog.FindViewById<TextView>(Resource.Id.lblDiaText);
				var lblSysText = alertDialog.FindViewById<TextView>(Resource.Id.lblSysText);
				var lblNormal = alertDialog.FindViewById<TextView>(Resource.Id.lblNormal);
				var lblNormalSYS = alertDialog.FindViewById<TextView>(Resource.Id.lblNormalSYS);
				var lblNormalDIA = alertDialog.FindViewById<TextView>(Resource.Id.lblNormalDIA);
				var lblLow = alertDialog.FindViewById<TextView>(Resource.Id.lblLow);
				var lblLowSYS = alertDialog.FindViewById<TextView>(Resource.Id.lblLowSYS);
				var lblLowDIA = alertDialog.FindViewById<TextView>(Resource.Id.lblLowDIA);
				var lblLowEndSYS = alertDialog.FindViewById<TextView>(Resource.Id.lblLowEndSYS);
				var lblLowEndDIA = alertDialog.FindViewById<TextView>(Resource.Id.lblLowEndDIA);
				var lblMiddle = alertDialog.FindViewById<TextView>(Resource.Id.lblMiddle);
				var lblMiddleSYS = alertDialog.FindViewById<TextView>(Resource.Id.lblMiddleSYS);
				var lblMiddleDIA = alertDialog.FindViewById<TextView>(Resource.Id.lblMiddleDIA);
				var lblHeavySYS = alertDialog.FindViewById<TextView>(Resource.Id.lblHeavySYS);
				var lblHeavyDIA = alertDialog.FindViewById<TextView>(Resource.Id.lblHeavyDIA);
				var lblHeavy = alertDialog.FindViewById<TextView>(Resource.Id.lblHeavy);
				var lblUnitSYS = alertDialog.FindViewById<TextView>(Resource.Id.lblUnitSYS);
				var lblUnitDIA = alertDialog.FindViewById<TextView>(Resource.Id.lblUnitDIA);
				var btnOk = alertDialog.FindViewById<Button>(Resource.Id.btnOk);

				lblTitle.Text = core.lang("WHY_IS_THIS_STANDARD");
				lblBloodPressureContents.Text = core.lang("MSG_BLOOD_PRESURE_WHY_IS_THIS_STANDARD");
				lblDiaText.Text = core.lang("DiaText");
				lblSysText.Text = core.lang("SysText");
				lblNormal.Text = core.lang("BODY_TEMPERATURE_STATUS_NORMAL");
				lblLow.Text = core.lang("BLOOD_PRESSURE_LIGHT");
				lblMiddle.Text = core.lang("BLOOD_PRESSURE_MIDDLE");
				lblHeavy.Text = core.lang("BLOOD_PRESSURE_HEAVY");

				// These ranges are fixed text in the dialog and are not read from core.check or
				// the colour methods used for the rows.
				lblNormalSYS.Text = "<120";
				lblNormalDIA.Text = "<80";
				lblLowSYS.Text = "120";
				lblLowDIA.Text = "80";
				lblLowEndSYS.Text = "139";
				lblLowEndDIA.Text = "89";
				lblMiddleSYS.Text = "140";
				lblMiddleDIA.Text = "90";
				lblHeavySYS.Text = "159";
				lblHeavyDIA.Text = "99";
				lblUnitSYS.Text = "≥160";
				lblUnitDIA.Text = "≥100";

				btnOk.Text = core.lang("I_GOT_IT");
				btnOk.Click += (b, d) => alertDialog.Dismiss();

                alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                // The dialog is not shown once the activity is finishing.
                if (!this.Activity.IsFinishing) alertDialog.Show();
            });
            
        }

        int selectPos = -1;

        /// <summary>
        /// Derives from Java.Lang.Object so it can be handed to Android as a click listener; it
        /// holds the reading that was bound to its row.
        /// </summary>
        private class ListViewItemClickListener : Java.Lang.Object, View.IOnClickListener
        {
            private Action<BloodPressure> hanlder;
            private BloodPressure value;

            public ListViewItemClickListener(Action<BloodPressure> hanlder, BloodPressure value)
            {
                this.hanlder = hanlder;
                this.value = value;
            }

            public void OnClick(View v)
            {
                hanlder(value);
            }
        }

		/// <summary>
		/// Raises the down event.
		/// </summary>
		/// <param name="e">E.</param>
		/// <returns></returns>
		public bool OnDown(MotionEvent e)
        {
            // OnTouch ignores the detector's return value, so this result does not decide whether
            // touches are consumed.
            return false;
        }

        /// <summary>
        /// Fire when page is swapped
        /// </summary>
        /// <param name="e1"></param>
        /// <param name="e2"></param>
        /// <param name="velocityX"></param>
        /// <param name="velocityY"></param>
        /// <returns></returns>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Flings that start less than 125 pixels from the top of the view are ignored.
			// Otherwise a leftward swipe from x 400 to x 250 (difference 150, over 100) moves to
			// the next period, and a rightward swipe of more than 100 moves to the previous one.
			if (e1.GetY() < 125)
			{
				return false;
			}
            
			if (e1.GetX() - e2.GetX() > 100)
			{
                if (model == null) return false;

				this.model.next();
			}
            else if (e1.GetX() - e2.GetX() < -100)
			{
                if (model == null) return false;

				this.model.previous();
			}

			// Returns false in every case, whether or not the period changed.
			return false;
		}

		/// <summary>
		/// Raises the long press event.
		/// </summary>
		/// <param name="e">E.</param>
		public void OnLongPress(MotionEvent e)
		{

		}

		/// <summary>
		/// Raises the scroll event.
		/// </summary>
		/// <param name="e1">E1.</param>
		/// <param name="e2">E2.</param>
		/// <param name="distanceX">Distance x.</param>
		/// <param name="distanceY">Distance y.</param>
		/// <returns></returns>
		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			// Scrolls, long presses, show presses and single taps are not handled, so only flings
			// change the period.
			return false;
		}

		/// <summary>
		/// Raises the show press event.
		/// </summary>
		/// <param name="e">E.</param>
		public void OnShowPress(MotionEvent e)
		{

		}

		/// <summary>
		/// Raises the single tap up event.
		/// </summary>
		/// <param name="e">E.</param>
		/// <returns></returns>
		public bool OnSingleTapUp(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Raises the touch event.
		/// </summary>
		/// <param name="v">V.</param>
		/// <param name="e">E.</param>
		/// <returns></returns>
        public bool OnTouch(View v, MotionEvent e)
		{
            gestureDetector.OnTouchEvent(e);
			// Returning true tells Android the root view has consumed every touch it receives,
			// whatever the detector returned.
			return true;
		}
    }
}
