/*
 * Shows one day of BMI readings for the owner of the history model: a meter with the first
 * reading, a list of rows with BMI, weight and change, and arrows and horizontal flings that move
 * the model to the next or previous period. The host activity supplies the shared view model in
 * OnAttach. Every list refresh flows from the model's DataUpdated event through OnDataUpdated into
 * the values list, the adapter and updateView. Data is added either through a manual weight and
 * height dialog, whose number pickers come from showPickerDialog, or through a transfer activity
 * started for a result, after which OnResume refreshes to today. defaultWeight and defaultHeight
 * are loaded from the user profile on resume and updated after a successful add, and they seed the
 * pickers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Dialog = Android.App.Dialog;
using AlertDialog = Android.App.AlertDialog;

namespace galratro.droid
{
	public class BMIDailyFragment : Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		BMIHistoryViewModel model;
		MeasureValueListAdapter<BMI> adapter;
		AppCore core;
		GestureDetector gestureDetector;

		View view;
		View footer;
		ImageButton btnAfter, btnBefore;
		TextView txtDuration, txtEmpty;
		RelativeLayout rlEmpty;
		RelativeLayout rlAddButton;
		Button btnAddHW;
		ListView lvValues;
		/// <summary>
		/// Backing list shared with the adapter; it is cleared and refilled in place, so the
		/// adapter keeps the same reference.
		/// </summary>
		List<BMI> values;
		/// <summary>
		/// Seeds for the picker wheels, parsed from the profile on resume; 0 when the profile value
		/// does not parse.
		/// </summary>
		double defaultWeight;
		double defaultHeight;
		/// <summary>
		/// Set while a save is in flight, so repeated OK taps submit once.
		/// </summary>
		bool isAdding;
		/// <summary>
		/// Set by OnActivityResult, so the next OnResume delays its refresh.
		/// </summary>
		bool isFromOmron;
		private BMIMeterView BMIMeterView;

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);

			// Only a host implementing IHistoryViewModelProvider supplies a model; the as-cast
			// leaves model null if the provided model is of another type.
			if (context is IHistoryViewModelProvider)
			{
				model = (context as IHistoryViewModelProvider).model as BMIHistoryViewModel;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			MeasureValueHistoryActivity<BloodPressure>.deviceId = DeviceIdentifier.BC500.ToString();
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.BMIDaily, container, false);
			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btnAfter);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btnBefore);
			txtDuration = view.FindViewById<TextView>(Resource.Id.txtDuration);
			txtEmpty = view.FindViewById<TextView>(Resource.Id.txtEmpty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rlEmpty);
			rlAddButton = view.FindViewById<RelativeLayout>(Resource.Id.rlAddButton);
			lvValues = view.FindViewById<ListView>(Resource.Id.lvValues);
			btnAddHW = view.FindViewById<Button>(Resource.Id.btnAddHW);
			BMIMeterView = view.FindViewById<BMIMeterView>(Resource.Id.bmiMeterView);

			// The footer takes the list as parent only for its layout parameters and is not
			// attached (false); AddFooterView attaches it below the rows.
			footer = inflater.Inflate(Resource.Layout.HistoryFooter, lvValues, false);
            this.footer.FindViewById<TextView>(Resource.Id.txtFooter).Text = core.lang("WHY_IS_THIS_STANDARD");
            footer.Click += onFooterClick;
			lvValues.AddFooterView(footer);
            

            // Touches on the root view go to OnTouch, which feeds gestureDetector so that OnFling
            // can page.
            view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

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

			// model is used from here on without a null check, so the host must provide a
			// BMIHistoryViewModel; the add button shows only when the current user owns the viewed
			// history.
			rlAddButton.Visibility = core.CurrentUser == model.Owner ? ViewStates.Visible : ViewStates.Gone;
			btnAddHW.Click += onBtnAddHWClick;

			// values is created here and handed to the adapter; OnItemViewBinding fills each row
			// from it.
			adapter = new MeasureValueListAdapter<BMI>(Activity, values = new List<BMI>(), Resource.Layout.BMIDailyRow, OnItemViewBinding);
			lvValues.Adapter = adapter;

			// Subscribing first means any update the model raises from here on refreshes the list;
			// updateView then draws the empty state immediately.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Day;
			updateView();
			return view;
		}
		bool IsOmronConnectInstalled()
		{
			// Presence of the companion app is tested by asking the package manager for this
			// package's info; any exception counts as not installed.
			string uri = "jp.co.omron.healthcare.omron_connect";
			bool appInstalled = false;
			try
			{
				Context.PackageManager.GetPackageInfo(uri, PackageInfoFlags.Activities);
				appInstalled = true;
			}
			catch {
				appInstalled = false;
			}

			return appInstalled;
		}
		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Any result, whatever the request or result code, marks the return, so OnResume waits
			// before refreshing.
			isFromOmron = true;
		}

		public override void OnResume()
		{
			base.OnResume();

			double resultValue;
			// TryParse only gates the value; on failure the default is 0. For example, a profile
			// weight of "65.5" gives 65.5.
			defaultWeight = Double.TryParse(core.CurrentUser.Profile["weight"], out resultValue) ? Convert.ToDouble(core.CurrentUser.Profile["weight"]) : default(double);
			defaultHeight = Double.TryParse(core.CurrentUser.Profile["height"], out resultValue) ? Convert.ToDouble(core.CurrentUser.Profile["height"]) : default(double);

			// The refresh runs in a thread-pool continuation: one second after returning from the
			// transfer activity, otherwise at once. OnDataUpdated posts its work to the UI thread,
			// so the model may raise events from here.
			Task.Delay(isFromOmron ? 1000 : 0).ContinueWith(_ => { 
				model.today();
				isFromOmron = false;
			});
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			// Releases the list, adapter, buttons, labels and root view held by the fragment and
			// nulls each field, so the next view creation starts fresh.
			if (lvValues != null)
			{
				lvValues.RemoveFooterView(footer);
				lvValues.Adapter = null;
				lvValues.Dispose();
				lvValues = null;
			}
			if (adapter != null)
			{
				adapter.Dispose();
				adapter = null;
			}
			if (btnAfter != null)
			{
				btnAfter.Dispose();
				btnAfter = null;
			}
			if (btnBefore != null)
			{
				btnBefore.Dispose();
				btnBefore = null;
			}
			if (txtDuration != null)
			{
				txtDuration.Dispose();
				txtDuration = null;
			}
			if (txtDuration != null)
			{
				txtDuration.Dispose();
				txtDuration = null;
			}

			if (view != null)
			{
				view.Dispose();
				view = null;
			}
			if (footer != null)
			{
				footer.Dispose();
				footer = null;
			}
			core = null;
			// Unsubscribing stops the shared model, which outlives this view, from calling
			// OnDataUpdated after the views are gone.
			model.DataUpdated -= OnDataUpdated;
		}

		void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			// Events may arrive on a background thread, so the work is posted to the UI thread; a
			// detached fragment has no Activity and is skipped.
			var activity = Activity;
			if (activity == null)
				return;
			activity.RunOnUiThread(() =>
			{
				// Activity and the view are checked again inside the posted action, because the
				// fragment may detach or lose its view between posting and running.
				if (Activity == null || view == null)
					return;
				// The list is emptied for every update type and refilled from model.values only on
				// "reload", so any other type leaves it empty.
				values.Clear();
				if (e.UpdateType == "reload")
					values.AddRange(model.values);
				adapter.NotifyDataSetChanged();
				updateView();
				// After a "clear", the emptied list is shown first and then model.reload() is
				// requested.
				if (e.UpdateType == "clear")
					model.reload();
			});
		}

		/// <summary>
		/// Binds one BMI row: time as HH:mm, BMI coloured by core.color, weight, a condition icon
		/// from core.check through getIcon, and item.difference with a direction marker.
		/// </summary>
		void OnItemViewBinding(View itemView, object itemValue, int position)
		{
			var item = itemValue as BMI;

			TextView txtTime = itemView.FindViewById<TextView>(Resource.Id.txtTime);
			TextView txtBMI = itemView.FindViewById<TextView>(Resource.Id.txtBMI);
			TextView txtBMIDescription = itemView.FindViewById<TextView>(Resource.Id.txtBMIDescription);
			TextView txtWeightDescription = itemView.FindViewById<TextView>(Resource.Id.txtWeightDescription);
			TextView txtWeightValue = itemView.FindViewById<TextView>(Resource.Id.txtWeightValue);
			TextView txtDifference = itemView.FindViewById<TextView>(Resource.Id.txtDifference);
			ImageView ivCondition = itemView.FindViewById<ImageView>(Resource.Id.ivCondition);
			ImageView ivCaret = itemView.FindViewById<ImageView>(Resource.Id.ivCaret);

			txtTime.Text = AppCore.format(item.date_time, "HH:mm");

			txtBMI.Text = AppCore.format(item.bmi, string.Empty);
			txtBMI.SetTextColor(Color.ParseColor(core.color(item)));

			txtWeightDescription.Text = core.lang("WEIGHT_UNIT");
			txtWeightValue.Text = AppCore.format(item.weight, string.Empty);
			txtBMIDescription.Text = core.lang("WEIGHT");
			ivCondition.SetImageResource(getIcon(core.check(item)));

			var index = values.IndexOf(item);
			var difference = item.difference;

			// A zero difference hides both the change label and the caret.
			if (difference.Equals(0D))
			{
				txtDifference.Text = "--";
				txtDifference.Visibility = ViewStates.Gone;
				ivCaret.Visibility = ViewStates.Gone;
			}
			else
			{
				var txtColor = "#333333";
				var differenceBackground = -1;
				var caretBackground = -1;
				var layout = (ViewGroup.MarginLayoutParams)ivCaret.LayoutParameters;

				// Positive and negative differences each choose their own text colour, bubble and
				// caret drawables and caret top margin. The label shows the absolute value, so
				// -0.3 displays as 0.3 with the downward drawables.
				if (difference > 0)
				{
					txtColor = "#f01d85";
					differenceBackground = Resource.Drawable.up_special;
					caretBackground = Resource.Drawable.caretup_special;
					layout.TopMargin = 60;
				}
				if (difference < 0)
				{
					txtColor = "#4dbc00";
					differenceBackground = Resource.Drawable.down_special;
					caretBackground = Resource.Drawable.caretdown_special;
					layout.TopMargin = 78;
					layout.BottomMargin = 0;
				}

				// Assigning LayoutParameters again makes the changed margins take effect.
				ivCaret.LayoutParameters = layout;

				if (differenceBackground != -1)
					txtDifference.SetBackgroundResource(differenceBackground);

				if (caretBackground != -1)
					ivCaret.SetBackgroundResource(caretBackground);

				txtDifference.SetTextColor(Color.ParseColor(txtColor));
				txtDifference.Visibility = difference.Equals(0D) ? ViewStates.Gone : ViewStates.Visible;
				txtDifference.Text = AppCore.format(Math.Abs(difference), string.Empty);

				ivCaret.Visibility = difference.Equals(0D) ? ViewStates.Gone : ViewStates.Visible;
			}
		}

		/// <summary>
		/// Slim, OverWeight and Fat have their own icons; every other condition, including normal,
		/// falls back to the normal icon.
		/// </summary>
		int getIcon(BMICondition condition)
		{
			switch (condition)
			{
				case BMICondition.Slim:
					return Resource.Drawable.bmi_slim;
				case BMICondition.OverWeight:
					return Resource.Drawable.bmi_over_weight;
				case BMICondition.Fat:
					return Resource.Drawable.bmi_fat;
				default:
					return Resource.Drawable.bmi_normal;
			}
		}

		private void updateView()
		{
			// The meter gets the first loaded reading, or null when the list is empty, and is
			// invalidated so it redraws.
			this.BMIMeterView.Value = this.values.FirstOrDefault();
			this.BMIMeterView.Invalidate();
			txtDuration.Text = model.Duration;
			// The empty panel shows exactly when values has no items.
			rlEmpty.Visibility = values.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		void onFooterClick(object sender, EventArgs e)
		{
            // Builds the explanation popup with localized status names beside fixed BMI boundary
            // labels; the dialog is shown only while the activity is not finishing.
            Activity.RunOnUiThread(() =>
            {
                Dialog alertDialog = popDialog(Resource.Layout.BMIWhyIsThisPopup);

                TextView txtHeaderTitle = (TextView)alertDialog.FindViewById(Resource.Id.txtHeaderTitle);
                TextView txtHeaderDescription = (TextView)alertDialog.FindViewById(Resource.Id.txtHeaderDescription);
                TextView txtValue = (TextView)alertDialog.FindViewById(Resource.Id.txtValue);
                TextView txtStatus_1 = (TextView)alertDialog.FindViewById(Resource.Id.txtStatus_1);
                TextView txtStatus_2 = (TextView)alertDialog.FindViewById(Resource.Id.txtStatus_2);
                TextView txtStatus_3 = (TextView)alertDialog.FindViewById(Resource.Id.txtStatus_3);
                TextView txtStatus_4 = (TextView)alertDialog.FindViewById(Resource.Id.txtStatus_4);
                TextView value_1 = (TextView)alertDialog.FindViewById(Resource.Id.txtValue_1);
                TextView value_2 = (TextView)alertDialog.FindViewById(Resource.Id.txtValue_2);
                TextView value_3 = (TextView)alertDialog.FindViewById(Resource.Id.txtValue_3);
                TextView value_3_1 = (TextView)alertDialog.FindViewById(Resource.Id.txtValue_3_1);
                TextView value_4 = (TextView)alertDialog.FindViewById(Resource.Id.txtValue_4);
                TextView value_5 = (TextView)alertDialog.FindViewById(Resource.Id.txtValue_5);
                Button btnOK = (Button)alertDialog.FindViewById(Resource.Id.btnOK);

                txtHeaderTitle.Text = core.lang("WHY_IS_THIS_STANDARD");
                txtHeaderDescription.Text = core.lang("MSG_BMI_WHY_IS_THIS_STANDARD");
                txtValue.Text = core.lang("BMI_VALUE");
                txtStatus_1.Text = core.lang("BMI_STATUS_SLIM");
                txtStatus_2.Text = core.lang("BMI_STATUS_NORMAL");
                txtStatus_3.Text = core.lang("BMI_STATUS_OVER_WEIGHT");
                txtStatus_4.Text = core.lang("BMI_STATUS_FAT");

                // These boundary labels are fixed text, not derived from core.check.
                value_1.Text = "<18.5";
                value_2.Text = "18.5";
                value_3.Text = "23.9";
                value_3_1.Text = "24";
                value_4.Text = "30";
                value_5.Text = ">30";

                btnOK.Text = core.lang("I_GOT_IT");
                btnOK.Click += (obj, args) =>
                {
                    alertDialog.Dismiss();
                };

                if (!Activity.IsFinishing)
                {
                    alertDialog.Show();
                }
            });
		}

		void onBtnAddHWClick(object sender, EventArgs e)
		{
			// A choice dialog is offered only when the companion app is installed and
			// core.ConnectedDevices holds a device with this identifier; otherwise the manual
			// dialog opens directly.
			var connectedOmron = core.ConnectedDevices.Where(x => x.id.Equals(DeviceIdentifier.BC500)).FirstOrDefault();

			if (!IsOmronConnectInstalled() || connectedOmron == null)
			{
				popAddDialog();
			}
			else {
				Dialog alertDialog = popDialog(Resource.Layout.BMIAddTypeDialog);
				alertDialog.FindViewById<Button>(Resource.Id.btnManual).Click += (obj, args) =>
				{
					alertDialog.Dismiss();
					popAddDialog();
				};
				alertDialog.FindViewById<Button>(Resource.Id.btnReadFromOmron).Click += (obj, args) =>
				{
					alertDialog.Dismiss();
					// The transfer activity is started for a result; its return reaches
					// OnActivityResult, which makes the next OnResume wait before refreshing to
					// today.
					var intent = new Intent(); 		
					intent.SetClass(Context, typeof(OmronTransferActivity));
					intent.PutExtra("hasNotStartTarnsfer", true);
					intent.PutExtra("omronDeviceIdentifier", DeviceIdentifier.BC500.ToString());
					StartActivityForResult(intent, 0);
				};
				alertDialog.FindViewById<Button>(Resource.Id.btnCancel).Click += (obj, args) =>
				{
					alertDialog.Dismiss();
				};
				if (!Activity.IsFinishing)
				{
					alertDialog.Show();
				}
			}
		}

		/// <summary>
		/// Creates an untitled dialog with a transparent window background around the given layout;
		/// callers look up their views and call Show themselves.
		/// </summary>
		private Dialog popDialog(int layout)
		{
			Dialog alertDialog = new Dialog(Activity);
			alertDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
			alertDialog.SetContentView(layout);
			alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
			return alertDialog;
		}
        private void popAddDialog()
        {
            // "0.0" formats profile values with one decimal, so a stored 70 prefills as 70.0.
            var df = "0.0";
            Dialog alertDialog = popDialog(Resource.Layout.BMIAdd);

            TextView txtHeaderTitle = (TextView)alertDialog.FindViewById(Resource.Id.txtHeaderTitle);
			TextView txtWeight = (TextView)alertDialog.FindViewById(Resource.Id.txtWeight);
            TextView txtHeight = (TextView)alertDialog.FindViewById(Resource.Id.txtHeight);
			Button btnCancel = (Button)alertDialog.FindViewById(Resource.Id.btnCancel);
			Button btnOK = (Button)alertDialog.FindViewById(Resource.Id.btnOK);
            TextView txtCentimeter = (TextView)alertDialog.FindViewById(Resource.Id.txtCentimeter);
            TextView txtKilograms = (TextView)alertDialog.FindViewById(Resource.Id.txtKilograms);

            txtHeaderTitle.Text = core.lang("ADD_WEIGHT_AND_HEIGHT");
            txtWeight.Hint = core.lang("WEIGHT");
            double _profileWeight;
            txtWeight.Text = Double.TryParse(core.CurrentUser.Profile["weight"], out _profileWeight) ? _profileWeight.ToString(df) : string.Empty;
            // OK is enabled only when both fields hold text; the TextChanged handler of each field
            // checks this again.
            txtWeight.TextChanged += (ss, ee) =>
            {
                btnOK.Enabled = !(string.IsNullOrEmpty(txtHeight.Text) || string.IsNullOrEmpty(txtWeight.Text));
            };
            // The unit labels start hidden and are shown by the height field's TextChanged
            // handler, which checks both fields.
            txtKilograms.Visibility = ViewStates.Gone;
            txtCentimeter.Visibility = ViewStates.Gone;

            // These lists are shared by both picker handlers and cleared before each use, so the
            // last field tapped decides their contents.
            List<Dictionary<string, string>> lstResource = new List<Dictionary<string, string>>();
            List<int> lstPickerIndex = new List<int>();
            List<TextView> lstTxtTarget = new List<TextView>();

            txtWeight.Click += (ss, ee) =>
            {
                // The stored weight is split into the two picker wheels. For example, 65.37 rounds
                // to 65.4 and gives 65 and 4.
                int _integerValue = (int)Math.Round(this.defaultWeight * 10) / 10;
                int _decimalValue = (int)Math.Round(this.defaultWeight * 10) % 10;

                lstResource.Clear();
                // The integer wheel runs 25 to 350, so its index is the value minus 25; the
                // decimal wheel runs ".0" to ".9". setPickerTargetValue joins both into the single
                // target, e.g. "65" + ".4" = "65.4".
                lstResource.Add(getNumberDictionary(string.Empty, 25, 350));
                lstResource.Add(getNumberDictionary(".{0}", 0, 9));

				lstPickerIndex.Clear();
				lstPickerIndex.Add(_integerValue - 25);
				lstPickerIndex.Add(_decimalValue);

				lstTxtTarget.Clear();
				lstTxtTarget.Add(txtWeight);

                this.showPickerDialog(lstResource, ApplicationCore.instance.lang("SET_WEIGHT"), lstTxtTarget, lstPickerIndex);
            };

            txtHeight.TextChanged += (ss, ee) =>
            {
                txtKilograms.Visibility = string.IsNullOrEmpty(txtWeight.Text) ? ViewStates.Gone : ViewStates.Visible;
                txtCentimeter.Visibility = string.IsNullOrEmpty(txtHeight.Text) ? ViewStates.Gone : ViewStates.Visible;
                btnOK.Enabled = !(string.IsNullOrEmpty(txtHeight.Text) || string.IsNullOrEmpty(txtWeight.Text));
            };
            txtHeight.Click += (ss, ee) =>
            {
                // Height is split the same way: 170.26 gives Math.Round(1702.6) = 1703, so 170 and
                // 3, and the integer wheel, 80 to 220, starts at index 90.
                int _integerValue = (int)Math.Round(this.defaultHeight * 10) / 10;
                int _decimalValue = (int)Math.Round(this.defaultHeight * 10) % 10;

                lstResource.Clear();
                lstResource.Add(getNumberDictionary(string.Empty, 80, 220));
                lstResource.Add(getNumberDictionary(".{0}", 0, 9));

				lstPickerIndex.Clear();
				lstPickerIndex.Add(_integerValue - 80);
				lstPickerIndex.Add(_decimalValue);

				lstTxtTarget.Clear();
				lstTxtTarget.Add(txtHeight);

				this.showPickerDialog(lstResource, ApplicationCore.instance.lang("SET_HEIGHT"), lstTxtTarget, lstPickerIndex);
            };
            txtHeight.Hint = ApplicationCore.instance.lang("PleaseFillHeight");
            double _profileHeight;
            txtHeight.Text = Double.TryParse(core.CurrentUser.Profile["height"], out _profileHeight) ? _profileHeight.ToString(df) : string.Empty;
            txtKilograms.Text = ApplicationCore.instance.lang("Kilogram");
            txtCentimeter.Text = ApplicationCore.instance.lang("Centimeter");

			btnCancel.Text = core.lang("CANCEL");
            btnCancel.Click += (obj, args) =>
            {
                alertDialog.Dismiss();
            };

            btnOK.Text = core.lang("ADD");
            btnOK.Click += (obj, args) =>
            {
                // isAdding drops further taps until the save succeeds or fails.
                if (isAdding) return;
                isAdding = true;
                // The text comes from the profile prefill or from the pickers, both in one-decimal
                // form.
                var height = Convert.ToDouble(txtHeight.Text);
                var weight = Convert.ToDouble(txtWeight.Text);

				model.setHeightAndWeight(height, weight, new AppResultHandler
				{
					Success = (result) => {
						// The success callback may come off the UI thread, so dismissal and
						// refresh are posted to it.
						Activity.RunOnUiThread(() =>
						{
							if (alertDialog.IsShowing)
							{
								alertDialog.Dismiss();
							}
							model.Date = DateTime.Today;
							model.today();	// 新增後先指定到今天, reload
							model.reload();
							updateView();
							defaultHeight = height;	// 記住前次輸入的身高
							defaultWeight = weight;	// 記住前次輸入的體重

							isAdding = false;
						});
					},
					Fail = (ex) =>
					{
						// A failure only clears the flag; the dialog stays open with its values
						// for another try.
						isAdding = false;
					}
				});
            };

			if (!Activity.IsFinishing)
			{
				alertDialog.Show();
			}
		}

		/// <summary>
		/// Ignored
		/// </summary>
		/// <returns>The down.</returns>
		/// <param name="e">E.</param>
		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Function for flip the page.
		/// </summary>
		/// <returns><c>true</c>, if fling was ond, <c>false</c> otherwise.</returns>
		/// <param name="e1">E1.</param>
		/// <param name="e2">E2.</param>
		/// <param name="velocityX">Velocity x.</param>
		/// <param name="velocityY">Velocity y.</param>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Flings that start within 125 pixels of the top edge are ignored.
			if (e1.GetY() < 125f)
			{
				return false;
			}
			// A leftward drag of more than 100 pixels moves to the next period and a rightward one
			// to the previous; false is returned either way.
			if (e1.GetX() - e2.GetX() > 100f)
			{
				// Fling
				if (model == null)
					return false;
				model.next();
			}
			else if (e1.GetX() - e2.GetX() < -100)
			{
				if (model == null)
					return false;
				model.previous();
			}

			return false;
		}

		/// <summary>
		/// Ignored
		/// </summary>
		/// <param name="e">E.</param>
		public void OnLongPress(MotionEvent e)
		{
		}

		/// <summary>
		/// Ignored
		/// </summary>
		/// <returns><c>true</c>, if scroll was ond, <c>false</c> otherwise.</returns>
		/// <param name="e1">E1.</param>
		/// <param name="e2">E2.</param>
		/// <param name="distanceX">Distance x.</param>
		/// <param name="distanceY">Distance y.</param>
		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		/// <summary>
		/// Ignored
		/// </summary>
		/// <param name="e">E.</param>
		public void OnShowPress(MotionEvent e)
		{
		}

		/// <summary>
		/// Ignored
		/// </summary>
		/// <returns><c>true</c>, if single tap up was ond, <c>false</c> otherwise.</returns>
		/// <param name="e">E.</param>
		public bool OnSingleTapUp(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Sends the touch event to the gesture detector for processing.
		/// </summary>
		/// <returns><c>true</c>, if touch was oned, <c>false</c> otherwise.</returns>
		/// <param name="v">V.</param>
		/// <param name="e">E.</param>
		public bool OnTouch(View v, MotionEvent e)
		{
			// Returning true consumes the down event, so the rest of the gesture keeps arriving
			// here for the detector.
			gestureDetector.OnTouchEvent(e);
			return true;
		}

		public void showPickerDialog(List<Dictionary<string, string>> lstResource, string title, List<TextView> lstTarget, List<int> intIndex)
        {

			// Shows a bottom-anchored, full-width picker dialog; one resource list uses the left
			// wheel only, two use both. Both wheels write into the target while turning, so Cancel
			// closes without undoing text already written.
			if (lstResource.Count == 0 || intIndex.Count == 0)
			{
				return;
			}

			bool isUseDoublePicker = lstResource.Count == 2;

			AlertDialog dialog = new AlertDialog.Builder(Activity.Window.Context, Resource.Style.MyDialogTheme).Create();

            WindowManagerLayoutParams wmlp = dialog.Window.Attributes;
            wmlp.Gravity = GravityFlags.Bottom;
			wmlp.Width = ViewGroup.LayoutParams.MatchParent;
			wmlp.Height = ViewGroup.LayoutParams.WrapContent;
			wmlp.X = 0;   
			wmlp.Y = 50;

			var view = Activity.LayoutInflater.Inflate(Resource.Layout.MeasuredValuePicker, null, false);
			var txtHeader = view.FindViewById<TextView>(Resource.Id.txtHeaderTitle);
			var intPickerLeft = view.FindViewById<NumberPicker>(Resource.Id.intPickerLeft);
			var intPickerRight = view.FindViewById<NumberPicker>(Resource.Id.intPickerRight);

			txtHeader.Text = title;

			intPickerLeft.MinValue = 0;
			// Wheel positions run from 0 to count-1 and map to entries of Values by position, so
			// intIndex holds positions, not the numbers shown.
			intPickerLeft.MaxValue = lstResource[0].Count - 1;
			intPickerLeft.Value = intIndex[0];
			intPickerLeft.SetDisplayedValues(lstResource[0].Values.ToArray());

			NumberPicker[] picker = new NumberPicker[] {
				intPickerLeft, intPickerRight
			};

			intPickerLeft.ValueChanged += (sender, e) =>
			{
				setPickerTargetValue(isUseDoublePicker, lstTarget, lstResource, picker, intIndex);
			};

			intPickerRight.ValueChanged += (sender, e) =>
			{
				setPickerTargetValue(isUseDoublePicker, lstTarget, lstResource, picker, intIndex);
			};

			if (isUseDoublePicker)
			{
				intPickerRight.Visibility = ViewStates.Visible;
				intPickerRight.MinValue = 0;
				intPickerRight.MaxValue =lstResource[1].Count - 1;
				intPickerRight.Value = intIndex[1];
				intPickerRight.SetDisplayedValues(lstResource[1].Values.ToArray());
			}

			var okButton = view.FindViewById<Button>(Resource.Id.btnOK);
			var cancelButton = view.FindViewById<Button>(Resource.Id.btnCancel);

			okButton.Text = ApplicationCore.instance.lang("OK");
			okButton.Click += (obj, args) =>
			{
				setPickerTargetValue(isUseDoublePicker, lstTarget, lstResource, picker, intIndex);

				dialog.Cancel();
			};
			cancelButton.Text = ApplicationCore.instance.lang("CANCEL");
			cancelButton.Click += (obj, args) =>
			{
				dialog.Cancel();
			};

			dialog.SetView(view);

			if (Activity.IsFinishing == false)
			{
				dialog.Show();
			}
		}

		public Dictionary<string, string> getNumberDictionary(string format, int min, int max)
		{

			// Builds entries from min to max inclusive, each key equal to its display text; min
			// above max yields an empty dictionary. With ".{0}", 0 and 9 the entries are ".0"
			// through ".9".
			if (min > max)
			{
				return new Dictionary<string, string>();
			}

			Dictionary<string, string> result = new Dictionary<string, string>();

			// A null or empty format means the plain number.
			format = string.IsNullOrEmpty(format) ? "{0}" : format;

			for (int i = min; i <= max; i++)
			{
				result.Add(string.Format(format, i.ToString()), string.Format(format, i.ToString()));
			}

			return result;
		}

		private void setPickerTargetValue(bool isUseDoublePicker, List<TextView> lstTarget, List<Dictionary<string, string>> lstResource, NumberPicker[] picker, List<int> intIndex)
		{
			// Writes the left wheel's entry into the first target, then either puts the right
			// wheel's entry into a second target or appends it to the first; the chosen positions
			// are recorded back into intIndex.
			lstTarget[0].Text = lstResource[0].Values.ToArray()[picker[0].Value];
			intIndex[0] = picker[0].Value;

			if (isUseDoublePicker)
			{
				if(lstTarget.Count == 2)
				{
					lstTarget[1].Text = lstResource[1].Values.ToArray()[picker[1].Value];

				} else {
					lstTarget[0].Text += lstResource[1].Values.ToArray()[picker[1].Value];
				}

				intIndex[1] = picker[1].Value;
			}
		}
	}
}
