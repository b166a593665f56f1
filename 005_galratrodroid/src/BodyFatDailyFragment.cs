/*
 * Shows one day of body-fat readings for the model's owner. OnAttach takes a
 * BodyFatHistoryViewModel from the hosting activity, so it must run before OnCreateView, which
 * dereferences that model. OnCreateView wires the list, the arrow buttons, the meter view and an
 * explanation footer, then puts the model in day mode and calls today(). The model answers through
 * DataUpdated, whose handler refills the values list that the adapter and the meter both read.
 * Arrow buttons and horizontal flings on the root view step the same model. One button launches
 * OmronTransferActivity, and OnResume reloads today's data when that activity returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid {

/// <summary>
/// Acts as its own touch listener and gesture listener, so the root view's touches go to OnTouch
/// and reach OnFling through gestureDetector.
/// </summary>
public class BodyFatDailyFragment: Fragment, Android.Views.View.IOnTouchListener, Android.Views.GestureDetector.IOnGestureListener {
	
	private Android.Views.View view;
	private Android.Views.View footer;
	private BodyFatHistoryViewModel model;
	private MeasureValueListAdapter<BodyFat> adapter;
	private ImageButton btnAfter;
	private ImageButton btnBefore;
	private ListView lvValues;
	private TextView txtDuration;

	private TextView txtWhyTitle;
	private TextView txtWhyMessage;
	private TextView txtFemale;
	private TextView txtMale;
	private TextView txtBaseValue;
	private TextView txtFatValue;

	private TextView txtMaleBaseLowValue;
	private TextView txtMaleBaseHighValue;
	private TextView txtFemaleBaseLowValue;
	private TextView txtFemaleBaseHighValue;
	private TextView txtMaleFatValue;
	private TextView txtFemaleFatValue;

	private TextView txtEmpty;
	private RelativeLayout rlEmpty;

	private Button btnOK;
	private Button btnAddHW;

	private AppCore core;

	private BodyFatMeterView BodyFatMeterView;
	
	public override void OnAttach(Context context) {
		base.OnAttach(context);
		if (context is IHistoryViewModelProvider) {
			// The provider's model is cast directly to BodyFatHistoryViewModel, so a provider
			// exposing a different model type throws InvalidCastException here.
			this.model = (BodyFatHistoryViewModel)((IHistoryViewModelProvider)context).model;
		}
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
		// deviceId is a static field of the closed type
		// MeasureValueHistoryActivity<BloodPressure>, so this assignment is visible process-wide
		// through that type.
		MeasureValueHistoryActivity<BloodPressure>.deviceId = DeviceIdentifier.OMRON_HBF.ToString();
		core = ApplicationCore.instance;

		view = inflater.Inflate(Resource.Layout.BodyFatDailyFragment, container, false);

		btnAfter = view.FindViewById<ImageButton> (Resource.Id.btnAfter);
		btnBefore = view.FindViewById<ImageButton> (Resource.Id.btnBefore);
		lvValues = view.FindViewById<ListView> (Resource.Id.lvValues);
		btnAddHW = view.FindViewById<Button> (Resource.Id.btnAddHW);
		txtDuration = view.FindViewById<TextView> (Resource.Id.txtDuration);
		txtEmpty = view.FindViewById<TextView> (Resource.Id.emptyView);
		rlEmpty = view.FindViewById<RelativeLayout> (Resource.Id.rlEmpty);
		BodyFatMeterView = view.FindViewById<BodyFatMeterView> (Resource.Id.bodyFatMeterView);

		// Passing lvValues with attach false only supplies layout parameters; the footer becomes
		// part of the list through AddFooterView below.
		footer = inflater.Inflate(Resource.Layout.Explanation, lvValues, false);
		footer.FindViewById<TextView>(Resource.Id.txtWhyBloodPressTitle).Text = core.lang("WHY_IS_THIS_STANDARD");
		// Each tap builds a new dialog and reassigns the txt* and btnOK fields, so those fields
		// always point into the most recently opened dialog.
		footer.Click += (sender, e) => {
			Activity.RunOnUiThread(() => {
				Android.App.Dialog alertDialog = new Android.App.Dialog(Activity);
				alertDialog.RequestWindowFeature(1);
				alertDialog.SetContentView(Resource.Layout.BodyFatExplanationAlert);
				
				txtWhyTitle = alertDialog.FindViewById<TextView>(Resource.Id.txtWhyTitle);
				txtWhyMessage = alertDialog.FindViewById<TextView>(Resource.Id.txtWhyMessage);
				txtMale = alertDialog.FindViewById<TextView>(Resource.Id.txtMale);
				txtFemale = alertDialog.FindViewById<TextView>(Resource.Id.txtFemale);
				txtBaseValue = alertDialog.FindViewById<TextView>(Resource.Id.txtBaseValue);
				txtFatValue = alertDialog.FindViewById<TextView>(Resource.Id.txtFatValue);
				txtMaleBaseLowValue = alertDialog.FindViewById<TextView>(Resource.Id.txtMaleBaseLowValue);
				txtMaleBaseHighValue = alertDialog.FindViewById<TextView>(Resource.Id.txtMaleBaseHighValue);
				txtFemaleBaseLowValue = alertDialog.FindViewById<TextView>(Resource.Id.txtFemaleBaseLowValue);
				txtFemaleBaseHighValue = alertDialog.FindViewById<TextView>(Resource.Id.txtFemaleBaseHighValue);
				txtMaleFatValue = alertDialog.FindViewById<TextView>(Resource.Id.txtMaleFatValue);
				txtFemaleFatValue = alertDialog.FindViewById<TextView>(Resource.Id.txtFemaleFatValue);
				btnOK = alertDialog.FindViewById<Button>(Resource.Id.btnOK);

				txtWhyTitle.Text = core.lang("BODY_FAT_WHY_IS_THIS_STANDARD");
				txtWhyMessage.Text = core.lang("MSG_WHY_IS_THIS_STANDARD");
				txtMale.Text = core.lang("MALE");
				txtFemale.Text = core.lang("FEMALE");
				txtBaseValue.Text = core.lang("BASE_VALUE");
				txtFatValue.Text = core.lang("FAT");
				
				// Only the upper bounds depend on age. For example, an owner aged 29 sees male
				// 14–19.9 and fat ≥ 20, while an owner aged 30 sees male 14–24.9 and fat ≥ 25.
				txtMaleBaseLowValue.Text = "14";
				txtFemaleBaseLowValue.Text = "17";
		
				if (this.model.Owner.Age < 30) {
					txtMaleBaseHighValue.Text = "19.9";
					txtFemaleBaseHighValue.Text = "24.9";
					txtMaleFatValue.Text = "≥ 20";
					txtFemaleFatValue.Text = "≥ 25";
				} else {
					txtMaleBaseHighValue.Text = "24.9";
					txtFemaleBaseHighValue.Text = "29.9";
					txtMaleFatValue.Text = "≥ 25";
					txtFemaleFatValue.Text = "≥ 30";
				}
		
				btnOK.Text = core.lang("I_GOT_IT");
				btnOK.Click += delegate {
					alertDialog.Dismiss();
				};
				alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
				// The dialog is still built when the activity is finishing, but it is only shown
				// while the activity is alive.
				if (!Activity.IsFinishing) {
					alertDialog.Show();
				}
			});
		};
		lvValues.AddFooterView(footer);

		view.SetOnTouchListener(this);

		gestureDetector = new GestureDetector(this);

		btnAfter.Click += (sender, e) => {
			if (this.model == null) {
				return;
			}
			this.model.next();
		};

		btnBefore.Click += (sender, e) => {
			if (this.model == null) {
				return;
			}
			this.model.previous();
		};
		
		// FirstOrDefault yields null when no connected device has that id, and the visibility test
		// below checks for that.
		Device HWDevice = core.ConnectedDevices.Where(x => x.id.Equals(DeviceIdentifier.OMRON_HBF)).FirstOrDefault();

		// The button shows only when both conditions hold. A missing package or no matching
		// connected device hides it.
		btnAddHW.Visibility = !IsOmronConnectInstalled() || HWDevice == null ? ViewStates.Gone : ViewStates.Visible;		
		btnAddHW.Text = core.lang("GET_BODYFAT");
		btnAddHW.Click += onBtnAddHWClick;
	
		// The adapter receives the same List instance stored in values, so OnDataUpdated can clear
		// and refill values and then call NotifyDataSetChanged to redraw the rows.
		adapter = new MeasureValueListAdapter<BodyFat>(Activity, values = new List<BodyFat>(), Resource.Layout.BodyFatDailyFragmentItem, OnItemViewBinding);
		lvValues.Adapter = adapter;

		// The handler is attached before today() is called, so a DataUpdated raised by that call
		// still reaches OnDataUpdated.
		this.model.DataUpdated += OnDataUpdated;
		this.model.DurationType = Duration.Day;
		this.model.today ();

		BodyFatMeterView.Owner = this.model.Owner;
		// This first pass runs with values still empty, so the empty panel shows until the model
		// raises DataUpdated with "reload".
		updateView ();
		
		return view;
	}
	
	private bool IsOmronConnectInstalled() {
		var pkgName = "jp.co.omron.healthcare.omron_connect";
		var isInstalled = false;
		try 
		{
			// GetPackageInfo throws when the package is not installed. The catch-all below maps
			// that, and any other exception, to false.
			Context.PackageManager.GetPackageInfo(pkgName, Android.Content.PM.PackageInfoFlags.Activities);
			isInstalled = true;
		} 
		catch 
		{
			isInstalled = false;
		}
		return isInstalled;
	}

	/// <summary>
	/// Set by OnActivityResult and consumed and reset by OnResume.
	/// </summary>
	private bool isFromOmron = false;
	
	public override void OnActivityResult(int requestCode, int resultCode, Intent data)
	{
		base.OnActivityResult(requestCode, resultCode, data);
		// The flag is set for every result, whatever the requestCode or resultCode.
		isFromOmron = true;
	}

	public override void OnResume()
	{
		base.OnResume();

		// The reload waits 1000 ms after returning from the launched activity and 0 ms otherwise.
		// The continuation runs on a thread-pool thread, so today() is called off the UI thread,
		// and OnDataUpdated moves back to the UI thread with RunOnUiThread.
		Task.Delay(isFromOmron ? 1000 : 0).ContinueWith(_ => 
		{
			this.model.today();
			isFromOmron = false;
		});
	}
		
	/// <summary>
	/// Starts the transfer activity with request code 0. Its return comes back through
	/// OnActivityResult and then OnResume.
	/// </summary>
	private void onBtnAddHWClick(object sender, EventArgs e)
	{
		var ntentOmron = new Intent();
		ntentOmron.SetClass(Context, typeof(OmronTransferActivity));
		ntentOmron.PutExtra ("hasNotStartTarnsfer", true);
		ntentOmron.PutExtra ("omronDeviceIdentifier", DeviceIdentifier.OMRON_HBF.ToString());
		
		StartActivityForResult (ntentOmron, 0);
	}
	
	/// <summary>
	/// The adapter calls this callback for each row. val is cast to BodyFat, so the adapter must
	/// only hold BodyFat items.
	/// </summary>
	private void OnItemViewBinding(View v, object val, int position) {
		var value = (BodyFat) val;

		var txtTime = v.FindViewById<TextView> (Resource.Id.txtTime);
		var imgIcon = v.FindViewById<ImageView> (Resource.Id.imgIcon);
		var txtBodyFat = v.FindViewById<TextView> (Resource.Id.txtBodyFat);
		var txtUnit = v.FindViewById<TextView> (Resource.Id.txtUnit);

		var llChanged = v.FindViewById<LinearLayout> (Resource.Id.llChanged);
		var txtChangedValue = v.FindViewById<TextView> (Resource.Id.txtChangedValue);
		var imgArrow = v.FindViewById<ImageView> (Resource.Id.imgArrow);
		
		Activity.RunOnUiThread(() => {
			txtTime.Text = AppCore.format(value.date_time, "HH:mm");
			txtBodyFat.Text = AppCore.format(value.body_fat, String.Empty);
			var barColor = Color.ParseColor(core.color(value, this.model.Owner));
			txtBodyFat.SetTextColor(barColor);

			// Normal and any unlisted condition share the tab_body_on icon; only Fat switches to
			// tab_body_down.
			switch (core.check(value, this.model.Owner)) {
				case BodyFatCondition.Normal:
					imgIcon.SetImageResource(Resource.Drawable.tab_body_on);
					break;
				case BodyFatCondition.Fat:
					imgIcon.SetImageResource(Resource.Drawable.tab_body_down);
					break;
				default:
					imgIcon.SetImageResource(Resource.Drawable.tab_body_on);
					break;
			}

			txtUnit.Text = value.unit;
			
			txtUnit.SetTextColor(barColor);

			var report = this.model.report;

			// A zero difference hides the change text and arrow. Otherwise the absolute value is
			// shown with the direction given by drawables and colour. For example, -1.2 displays
			// "1.2" with the down drawables and #4dbc00.
			var changedValue = value.difference;
			if (changedValue.Equals(0)) {
				txtChangedValue.Text = "--";
				txtChangedValue.Visibility = ViewStates.Gone;
				imgArrow.Visibility = ViewStates.Gone;
			} else {
				txtChangedValue.Text = AppCore.format(System.Math.Abs(changedValue), String.Empty);
				txtChangedValue.Visibility = ViewStates.Visible;
				imgArrow.Visibility = ViewStates.Visible;
				llChanged.Visibility = ViewStates.Visible;
				// double.Equals treats NaN as equal to NaN, unlike ==, so a NaN reading hides the
				// unit.
				txtUnit.Visibility = value.body_fat.Equals(double.NaN) ? ViewStates.Gone : ViewStates.Visible;

				if (changedValue > 0) {
					llChanged.SetBackgroundResource(Resource.Drawable.bg_change_display_up);
					imgArrow.SetBackgroundResource(Resource.Drawable.displayweight_up);
					txtChangedValue.SetTextColor(Android.Graphics.Color.ParseColor("#f01d85"));
				}
				// Inside this branch the difference is non-zero, so only a NaN difference matches.
				// NaN is neither above nor below 0, so it hides the change box without picking a
				// direction.
				if (changedValue.Equals(0) || changedValue.Equals(double.NaN)) {
					llChanged.Visibility = ViewStates.Gone;
				}
				if (changedValue < 0) {
					llChanged.SetBackgroundResource(Resource.Drawable.bg_change_display_down);
					imgArrow.SetBackgroundResource(Resource.Drawable.displayweight_down);
					txtChangedValue.SetTextColor(Android.Graphics.Color.ParseColor("#4dbc00"));
				}
			}
		});
	}

	/// <summary>
	/// Each released reference is set to null. Because view becomes null, any OnDataUpdated
	/// callback already queued returns early.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroyView ();
		if (lvValues != null) {
			lvValues.RemoveFooterView(footer);
			lvValues.Adapter = null;
			lvValues.Dispose ();
			lvValues = null;
		}
		if (adapter != null) {
			adapter.Dispose ();
			adapter = null;
		}
		if (btnAfter != null) {
			btnAfter.Dispose ();
			btnAfter = null;
		}
		if (btnBefore != null) {
			btnBefore.Dispose ();
			btnBefore = null;
		}
		if (txtDuration != null) {
			txtDuration.Dispose ();
			txtDuration = null;
		}
		if (view != null) {
			view.Dispose ();
			view = null;
		}
		if (footer != null) {
			footer.Dispose ();
			footer = null;
		}
		core = null;
		// The model comes from the activity and outlives this fragment, so the handler is removed
		// to stop updates reaching a torn-down fragment.
		this.model.DataUpdated -= OnDataUpdated;
	}

	/// <summary>
	/// Only "reload" copies model.values, and every other update type leaves the list empty. For
	/// "clear", the list is emptied and redrawn, then reload() is requested, which can produce a
	/// later "reload" update.
	/// </summary>
	private void OnDataUpdated(object sender, DataUpdatedEventArgs e) {
		Activity.RunOnUiThread(() => {
			if (view == null) return;
			values.Clear ();
			if (e.UpdateType == "reload") {
				values.AddRange(this.model.values);
			}
			adapter.NotifyDataSetChanged();
			updateView();
			if (e.UpdateType == "clear") {
				this.model.reload ();
			}
		});
	}

	private void updateView() {
		// The meter shows the first item in values, which is null when the list is empty.
		BodyFatMeterView.Value = values.FirstOrDefault ();
		BodyFatMeterView.Invalidate ();
		txtDuration.Text = this.model.Duration;
		rlEmpty.Visibility = values.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
		txtEmpty.Text = core.lang ("MSG_VALUES_IS_EMPTY");
	}

	private GestureDetector gestureDetector;
	private List<BodyFat> values;
	
	public bool OnDown(MotionEvent e) {
		return false;
	}
	
	public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) {
		// Flings starting within 125 px of the top are ignored. A fling from x=400 to x=250
		// (difference 150 > 100) calls next(), and one from 250 to 400 (difference -150) calls
		// previous(). Smaller moves do nothing.
		if (e1.GetY() < 125) {
			return false;
		}
		else if (e1.GetX() - e2.GetX() > 100) {
			if (this.model == null) {
				return false;
			}
			this.model.next ();
		}
		else if (e1.GetX() - e2.GetX() < -100) {
			if (this.model == null) {
				return false;
			}
			this.model.previous ();
		}
		return false;
	}
	
	public void OnLongPress(MotionEvent e) {
	}

	public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) {
		return false;
	}

	public void OnShowPress(MotionEvent e) {
	}

	public bool OnSingleTapUp(MotionEvent e) {
		return false;
	}

	public bool OnTouch(View v, MotionEvent e) {
		gestureDetector.OnTouchEvent(e);
		// Returning true consumes the whole touch stream, which the detector needs to receive the
		// move and up events after the down event.
		return true;
	}
}

} // namespace galratro.droid
