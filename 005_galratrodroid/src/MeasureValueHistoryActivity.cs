/*
 * Base screen for the history of one measurement type T: subclasses supply the view model and the
 * fragment types for the day, week and year tabs, and may add month and season tabs. The owner's
 * hid and an optional date come from the intent or from saved state, and the model's date defaults
 * to the day of the owner's latest reading of T. A title popup lists the other measurement types
 * and restarts the screen for the chosen one; the details button opens a table for the model's
 * current range. The model is initialized on each resume and released on each pause, and a
 * network-loss message is shown at most once while the screen lives.
 */
using System;
using System.Collections.Generic;
using galratro.application;
using galratro.domain;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Graphics.Drawables;

using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using galratro.droid.Helpers;

namespace galratro.droid
{
	[Activity (Label = "量測值")]	
	abstract public class MeasureValueHistoryActivity<T> : ActivityBase, IHistoryViewModelProvider
	{
		/// <summary>
		/// Intent extra keys; EXTRA_OWNER carries the user's hid both into this screen and into the
		/// screens it starts.
		/// </summary>
		public const string EXTRA_OWNER = "hid";
		public const string EXTRA_DATE = "date";
		public const string EXTRA_TYPE = "type"; 
		public const string EXTRA_BEGIN = "begin";
		public const string EXTRA_END = "end";

		AppCore core;	
		MeasureValueHistoryViewModel<T> model;
        private string hid;
		private string date;
        /// <summary>
        /// Names of measurement types for the owner that have no values; the popup disables their
        /// entries. Taken from the intent when present, otherwise computed in OnCreate.
        /// </summary>
        private IList<string> noMeasureValueList;

        private bool isShowNetWorkFailMsg;
        private Action _netwokLosted;

		/// <summary>
		/// Subclass hooks for type T. The returned fragment types become tab contents; a null type
		/// means that tab is not added.
		/// </summary>
		abstract protected MeasureValueHistoryViewModel<T> NewHistoryViewModel(AppCore core);
		abstract protected Type DailyFragment();
		abstract protected Type WeeklyFragment();
		abstract protected Type AnnualFragment();

		RelativeLayout _loadingView;

		/// <summary>
		/// Static field of a generic class, so there is one value for each closed type T, shared by
		/// all of that type's instances; OnDestroy sets it to null.
		/// </summary>
		public static string deviceId;
        bool IsTutorialBloodSugar = false;
		bool IsTutorialBloodPressure = false;

		/// <summary>
		/// Popup controls, looked up again each time the popup opens; onOverviewMenuItem tells
		/// which entry was tapped by comparing the sender with these fields.
		/// </summary>
		Button btnBG,btnBP,btnPulse, btnStep,
			  btnBMI,btnBodyfat,btnTemperature,btnOffFat,btnBMR,btnMuscleRatio;

		ImageView imgBG,imgBP,imgPulse,imgStep,
			     imgBMI,imgBodyfat,imgTemperature,imgOffFat,imgBMR,imgMuscleRatio;

		/// <summary>
		/// Exposes the typed view model as a plain object through the interface.
		/// </summary>
		object IHistoryViewModelProvider.model
		{
			get
			{
				return this.model;
			}
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			// The view model is built before base.OnCreate runs and before any handler below is
			// attached.
			core = ApplicationCore.instance;
			model = NewHistoryViewModel (core);
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.ActivityHistoryHome);

			// A fresh start reads the intent; after recreation the values come from
			// OnSaveInstanceState, where the date is stored under "extra_date", not EXTRA_DATE.
			if(savedInstanceState==null){
				hid = Intent.GetStringExtra (EXTRA_OWNER);
				date =  Intent.GetStringExtra (EXTRA_DATE);
			}else{
				hid = savedInstanceState.GetString (EXTRA_OWNER);
				date = savedInstanceState.GetString ("extra_date");
			}

            noMeasureValueList = this.Intent.GetStringArrayListExtra("noMeasureValueList");
            if (noMeasureValueList == null)
            {
                // The fallback builds a temporary status model for this owner only to read its
                // NotMeasureValues list, then disposes it.
                var overviewStatus = new HealthOverviewStatusViewModel(core, hid);
                overviewStatus.updateMeasureList();
                noMeasureValueList = overviewStatus.NotMeasureValues;
                overviewStatus.Dispose();
            }

			// The model's loading events drive the overlay; showLoading and hideLoading both post
			// to the UI thread, so they may be raised from any thread.
			this.model.Loading += (b, d) => showLoading ();
			this.model.Loaded += (b, d) => hideLoading ();

			// The handler removes itself after the first NetworkLosted, so the failure message
			// shows at most once per activity. OnDestroy removes it from the core if no loss came.
			_netwokLosted = () => {
				if (!isShowNetWorkFailMsg) {
					showMessage (core.lang ("MSG"), core.lang ("NETWORK_FAIL"));
					isShowNetWorkFailMsg = true;
				}
				core.NetworkLosted -= _netwokLosted;
			};

			core.NetworkLosted +=  _netwokLosted;

			registViewModel(model);
			showTutorial ();

			// Owner has to be set before setLastestDate, because GetLastestDate reads the owner's
			// Overview.
			model.Owner = core.userWithHID(hid);
			setLastestDate();

			initToolbar();

			var tabHost = FindViewById<FragmentTabHost>(Resource.Id.tabHost);
			// Tab tags Daily to Year are fixed, while their titles come from the language table.
			// Month and season tabs appear only when a subclass overrides the virtual hooks.
			tabHost.Setup(this, SupportFragmentManager, Resource.Id.realtabcontent);
			tabHost.TabWidget.SetDividerDrawable(null);

			fnAppendTab(tabHost, "Daily", core.lang("TAB_DAILY"), DailyFragment());
			fnAppendTab(tabHost, "Weekly", core.lang("TAB_WEEKLY"), WeeklyFragment());
			fnAppendTab(tabHost, "Monthly", core.lang("TAB_MONTHLY"), MonthlyFragment());
			fnAppendTab(tabHost, "Season", core.lang("TAB_SEASON"), SeasonFragment());
			fnAppendTab(tabHost, "Year", core.lang("TAB_YEAR"), AnnualFragment());

			_loadingView = FindViewById<RelativeLayout> (Resource.Id.loadingView);

			// The overlay starts hidden and the views start enabled once the layout is ready.
			hideLoading ();
		}

		private void showLoading()
		{
			RunOnUiThread(() =>
				{
					// Shows the overlay and disables the whole content tree, so no control can be
					// used while the model loads.
					_loadingView.Visibility = _loadingView.Visibility != ViewStates.Visible ? ViewStates.Visible : _loadingView.Visibility;
					this.enableDisableView(this.getRootView(), false);
				});
		}

		private ViewGroup getRootView()
		{
			// Takes the first child of the drawer layout as the root whose views are disabled
			// during loading.
			var root = this.FindViewById(Resource.Id.drawer_layout) as ViewGroup;
			return (ViewGroup)root.GetChildAt (0);
		}

		private void hideLoading()
		{
			RunOnUiThread(() => 
				{
					_loadingView.Visibility = ViewStates.Gone;
					this.enableDisableView(this.getRootView(), true);
				});
		}

		/// <summary>
		/// Walks the tree depth-first, setting Enabled on the view itself and then on each
		/// descendant.
		/// </summary>
		void enableDisableView(View view, bool enabled) {
			view.Enabled = enabled;
			if ( view is ViewGroup ) {
				var group = (ViewGroup)view;

				for ( int idx = 0; idx < group.ChildCount; idx++ ) {
					enableDisableView(group.GetChildAt(idx), enabled);
				}
			}
		}

		/// <summary>
		/// An explicit date string that parses is used; when it is null or empty, the date of the
		/// owner's latest reading of T is used.
		/// </summary>
		void setLastestDate()
		{
			var date = GetLastestDate ();

			if(!string.IsNullOrEmpty(this.date) && DateTime.TryParse(this.date, out date))
			{
				model.Date = DateTime.Parse(this.date);
			}
			else
			{
				model.Date = date;
			}
		}

		/// <summary>
		/// After a sync the date is chosen again, because a newer reading may have arrived, and the
		/// values are reloaded.
		/// </summary>
		protected override void RefreshMeasureValueAfterSync()
		{
			setLastestDate ();
			reloadValue ();
		}

		/// <summary>
		/// Reloads whichever period the model is showing: day, week, month, season or year. An
		/// unknown duration reloads nothing, but the overlay is still shown and hidden.
		/// </summary>
		private void reloadValue()
		{
			showLoading();
			var tabHost = FindViewById<FragmentTabHost>(Resource.Id.tabHost);
			switch (this.model.DurationType) {
			case Duration.Day:
				this.model.today ();
				break;
			case Duration.Week:
				this.model.thisWeek ();
				break;
			case Duration.Month:
				this.model.thisMonth ();
				break;
			case Duration.Season:
				this.model.thisSeason ();
				break;
			case Duration.Year:
				this.model.thisYear ();
				break;
			default:
				break;
			}
			hideLoading ();
		}

		/// <summary>
		/// Returns the date of the owner's newest reading of T, or today when there is no overview
		/// or no reading. For example, a BloodPressure screen whose overview has bpdata uses that
		/// reading's local date. Types without a branch here, such as OffFat, BMR and MuscleRatio,
		/// always get today.
		/// </summary>
		DateTime GetLastestDate()
		{
			var date = DateTime.Today;
			var overview = model.Owner.Overview;

			if (overview == null) {
				return date;
			}

			if (typeof(T) == typeof(BloodPressure)) {
				date = overview.bpdata != null ? overview.bpdata.local_date_time.Date : date;
			} else if (typeof(T) == typeof(BloodSugar)) {
				date = overview.bgdata != null ? overview.bgdata.local_date_time.Date : date ;
			} else if (typeof(T) == typeof(Pulse)) {
				date = overview.pulsedata != null ? overview.pulsedata.local_date_time.Date : date;
			} else if (typeof(T) == typeof(galratro.domain.BMI)) {
				date = overview.bmidata != null ? overview.bmidata.local_date_time.Date : date;
			} else if (typeof(T) == typeof(BodyFat)) {
				date = overview.body_fatdata != null ? overview.body_fatdata.local_date_time.Date : date;
			} else if (typeof(T) == typeof(galratro.domain.Step)) {
				date = overview.stepdata != null ? overview.stepdata.local_date_time.Date : date;
			} else if (typeof(T) == typeof(BodyTemperature)) {
				date = overview.temperaturedata != null ? overview.temperaturedata.local_date_time : date;
			}

			return date;
		}
			
		/// <summary>
		/// Keeps hid and date so a recreated activity restores the same owner and day through the
		/// savedInstanceState branch in OnCreate.
		/// </summary>
		protected override void OnSaveInstanceState(Bundle outState)
		{
			outState.PutString (EXTRA_OWNER, hid);
			outState.PutString ("extra_date",date);
			base.OnSaveInstanceState (outState);
		}

		/// <summary>
		/// Each resume picks the date again, then re-initializes the model; this pairs with release
		/// in OnPause, so the model is only active while the screen is in the foreground.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume ();
			GAService.GetInstance().TrackAppPage(model.PageName);
			FAService.GetInstance().TrackAppPage(this, model.PageName, this.Class.ToString());

			setLastestDate ();
			model.initialize ();
		}

		protected override void OnPause()
		{
			base.OnPause ();
			model.release ();
		}

		/// <summary>
		/// Shows the tutorial pages for blood sugar or blood pressure the first time the screen
		/// opens for that type. Each flag is written both to core.isShowTutorials and through the
		/// model, so later visits find it set and skip the dialog.
		/// </summary>
		private void showTutorial()
		{
			List<int> tutorialImages = new List<int> ();

			TutorialDialog dialog = new TutorialDialog ();

			var isShowTutorials = core.isShowTutorials;

			// The blood sugar key is added as false when missing, so the indexer on the next line
			// does not throw; blood pressure relies on its ContainsKey check instead.
			if (!IsTutorialBloodSugar && !isShowTutorials.ContainsKey ("Tutorial_MeasureValue_BloodSugar")) {
				isShowTutorials.Add ("Tutorial_MeasureValue_BloodSugar", false);
			}

			IsTutorialBloodSugar = isShowTutorials ["Tutorial_MeasureValue_BloodSugar"];
		
			if (!IsTutorialBloodPressure) {
				IsTutorialBloodPressure = isShowTutorials.ContainsKey ("Tutorial_MeasureValue_BloodPressure") && isShowTutorials ["Tutorial_MeasureValue_BloodPressure"];
			}

			if (typeof(T) == typeof(BloodSugar) && IsTutorialBloodSugar == false) {
				tutorialImages.Add (Resource.Drawable.t25);
				tutorialImages.Add (Resource.Drawable.t26);
				tutorialImages.Add (Resource.Drawable.t27);
				tutorialImages.Add (Resource.Drawable.t28);
				tutorialImages.Add (Resource.Drawable.t29);

				core.isShowTutorials ["Tutorial_MeasureValue_BloodSugar"] = true;
				model.setTutorialValue ("Tutorial_MeasureValue_BloodSugar", true);
			}

			if (typeof(T) == typeof(BloodPressure) && IsTutorialBloodPressure == false) {
				tutorialImages.Add (Resource.Drawable.t20);
				tutorialImages.Add (Resource.Drawable.t21);
				tutorialImages.Add (Resource.Drawable.t22);
				tutorialImages.Add (Resource.Drawable.t23);
				tutorialImages.Add (Resource.Drawable.t24);
					
				core.isShowTutorials ["Tutorial_MeasureValue_BloodPressure"] = true;
				model.setTutorialValue ("Tutorial_MeasureValue_BloodPressure", true);
			}

			// The dialog opens only if a type added its pages above; for all other types the list
			// stays empty.
			if(tutorialImages.Count>0){
				dialog.lstImage = tutorialImages;
				dialog.Show (this.SupportFragmentManager, "");
			}
			
		}

		protected virtual Type SeasonFragment()
		{
			return null;
		}

		protected virtual Type MonthlyFragment()
		{
			return null;
		}
			
		/// <summary>
		/// A null fragment type skips the tab, which is how the optional month and season tabs are
		/// left out.
		/// </summary>
		private void fnAppendTab(FragmentTabHost host, string key, string title, Type fragmentType)
		{
			if(fragmentType==null)
			{
				return;
			}
			View tabView = LayoutInflater.From(this).Inflate(Resource.Layout.tab, null);
			TextView tv = (TextView) tabView.FindViewById(Resource.Id.tabTextView);
			tv.Text = title;
			host.AddTab(host.NewTabSpec(key).SetIndicator(tabView),Java.Lang.Class.FromType(fragmentType), null);
		}

		/// <summary>
		/// The title button names the current type and opens the type popup. The details button is
		/// shown only for blood pressure, blood sugar and pulse, the three types getTypeName can
		/// name.
		/// </summary>
		private void initToolbar()
		{
			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

			var tvHistoryTitle= toolbar.FindViewById<Button>(Resource.Id.btnTitle);
			tvHistoryTitle.Text = model.GetTitle(typeof(T));
			tvHistoryTitle.Click +=showPopupWindow;

			var tvDetails = toolbar.FindViewById<Button>(Resource.Id.toolbar_menu);

			tvDetails.Visibility = typeof (T) == typeof(BloodPressure) || typeof (T) == typeof(BloodSugar) ||  typeof (T) == typeof(Pulse) ? ViewStates.Visible : ViewStates.Gone;

			tvDetails.Text = core.lang ("TABLE_DETAIL");
			tvDetails.Click += (sender, e) => {
				var intent = new Intent (this, typeof(MeasureValueTableActivityBase));

				intent.PutExtra (EXTRA_TYPE, getTypeName() );
				intent.PutExtra (EXTRA_BEGIN, model.Begin.Ticks);
				// The end passed on is one second before model.End, so an End at midnight reaches
				// the table as 23:59:59 of the previous day. Both bounds are sent as ticks.
				intent.PutExtra (EXTRA_END, model.End.AddSeconds (-1).Ticks);
				intent.PutExtra (EXTRA_OWNER, hid);
				this.StartActivity (intent);
			};

			SetSupportActionBar(toolbar);

			SupportActionBar.SetDisplayShowTitleEnabled (false);
		}

		/// <summary>
		/// Gives an empty string for any other type; the details button that uses this name is
		/// hidden for those types.
		/// </summary>
		private string getTypeName()
		{
			string typeName = string.Empty;

			if (typeof(T) == typeof(BloodPressure)) {
				typeName = "BLOOD_PRESSURE";
			}

			if (typeof(T) == typeof(BloodSugar)) {
				typeName = "BLOOD_SUGAR";
			}

			if (typeof(T) == typeof(Pulse)) {
				typeName = "PULSE";
			}
			return typeName;
		}

	    /// <summary>
	    /// Inflates a new popup on each tap, so the button and image fields always point at the
	    /// latest popup's views.
	    /// </summary>
	    public void showPopupWindow(object sender, EventArgs e)
	    {
			var view = LayoutInflater.Inflate(Resource.Layout.PopupMenuOverview,null);

			btnBG = view.FindViewById<Button> (Resource.Id.btnBG);
			btnBP = view.FindViewById<Button> (Resource.Id.btnBP);
			btnPulse = view.FindViewById<Button> (Resource.Id.btnPulse);
			btnStep = view.FindViewById<Button> (Resource.Id.btnStep);
			btnBMI = view.FindViewById<Button> (Resource.Id.btnBMI);
			btnBodyfat = view.FindViewById<Button> (Resource.Id.btnBodyfat);
			btnTemperature = view.FindViewById<Button> (Resource.Id.btnTemperature);
			btnOffFat = view.FindViewById<Button> (Resource.Id.btnOffFat);
			btnBMR = view.FindViewById<Button> (Resource.Id.btnBMR);
			btnMuscleRatio = view.FindViewById<Button> (Resource.Id.btnMuscleRatio);

			imgBG = view.FindViewById<ImageView> (Resource.Id.imgBG);
			imgBP = view.FindViewById<ImageView> (Resource.Id.imgBP);
			imgPulse = view.FindViewById<ImageView> (Resource.Id.imgPulse);
			imgStep = view.FindViewById<ImageView> (Resource.Id.imgStep);
			imgBMI = view.FindViewById<ImageView> (Resource.Id.imgBMI);
			imgBodyfat = view.FindViewById<ImageView> (Resource.Id.imgBodyFat);
			imgTemperature = view.FindViewById<ImageView> (Resource.Id.imgTemp);
			imgOffFat = view.FindViewById<ImageView> (Resource.Id.imgOffFat);
			imgBMR = view.FindViewById<ImageView> (Resource.Id.imgBMR);
			imgMuscleRatio = view.FindViewById<ImageView> (Resource.Id.imgMuscleRatio);

			setMenuButtonView (btnBG, imgBG, typeof(BloodSugar), !noMeasureValueList.Contains("BLOOD_SUGAR"));
			setMenuButtonView (btnBP, imgBP, typeof(BloodPressure), !noMeasureValueList.Contains("BLOOD_PRESSURE"));
			setMenuButtonView (btnPulse, imgPulse, typeof(Pulse), !noMeasureValueList.Contains("PULSE"));
			setMenuButtonView (btnStep, imgStep, typeof(Step), !noMeasureValueList.Contains("STEP"));
			setMenuButtonView (btnBMI, imgBMI, typeof(BMI), !noMeasureValueList.Contains("BMI"));
			setMenuButtonView (btnBodyfat, imgBodyfat, typeof(galratro.domain.BodyFat), !noMeasureValueList.Contains("BODY_FAT"));
			setMenuButtonView (btnTemperature, imgTemperature, typeof(BodyTemperature), !noMeasureValueList.Contains("BODY_TEMPERATURE"));
			setMenuButtonView (btnOffFat, imgOffFat, typeof(galratro.domain.OffFat), !noMeasureValueList.Contains("OFF_FAT"));
			setMenuButtonView (btnBMR, imgBMR, typeof(galratro.domain.BMR), !noMeasureValueList.Contains("BMR"));
			setMenuButtonView (btnMuscleRatio, imgMuscleRatio, typeof(galratro.domain.MuscleRatio), !noMeasureValueList.Contains("MUSCLE_RATIO"));

			// The -75 horizontal offset is in dp and is scaled by screen density into pixels; at
			// density 2.0 the popup is shifted 150 px to the left of the title button.
			var density = Resources.System.DisplayMetrics.Density;


			PopupWindow popupWindow = new PopupWindow (view,ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			popupWindow.Focusable = true;
			popupWindow.SetBackgroundDrawable (new ColorDrawable (Color.Transparent));

			RunOnUiThread (()=>popupWindow.ShowAsDropDown(sender as Button,(int)(-75*density),0));
	    }


		void setMenuButtonView(Button btn,ImageView img,Type type,bool hasData)
		{
			btn.Text = model.GetTitle(type);
			// An entry is enabled only if it is not the current type, the model reports a device
			// for that type, and the owner has data for it. The non-short-circuit & evaluates both
			// sides every time.
			btn.Enabled = ( typeof(T) != type && model.hasDeviceforValue (type) ) & hasData;
			btn.SetTextSize (ComplexUnitType.Sp, 10);
			// Entries start at 10 sp; OffFat and BMR are made smaller, at 9 sp.
			if (type == typeof(OffFat) || type == typeof(BMR)) {
				btn.SetTextSize (ComplexUnitType.Sp, 9);
			}
			btn.Click += onOverviewMenuItem;
			// The image next to an entry is visible only for the current type, marking where the
			// user is.
			img.Visibility = typeof(T) == type ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Maps the tapped popup entry to its measurement type and opens that type's history screen
		/// for the same owner. ClearTop together with Finish replaces this screen instead of
		/// stacking another one.
		/// </summary>
		private void onOverviewMenuItem(object sender, EventArgs e)
		{
			Type type = null;

			if (sender == btnBG ) {
				type = typeof(BloodSugar);
			}

			if (sender == btnBP) {
				type = typeof(BloodPressure);
			}

			if (sender == btnPulse) {
				type = typeof(Pulse);
			}

			if (sender == btnStep) {
				type = typeof(Step);
			}

			if (sender == btnBMI) {
				type = typeof(BMI);
			}

			if (sender == btnBodyfat) {
				type = typeof(BodyFat);
			}

			if (sender == btnTemperature) {
				type = typeof(BodyTemperature);
			}

			if (sender == btnOffFat) {
				type = typeof(OffFat);
			}

			if (sender == btnBMR) {
				type = typeof(BMR);
			}

			if (sender == btnMuscleRatio) {
				type = typeof(MuscleRatio);
			}

			if(type == null)
			{
				return;
			}

			var intent = new Intent(this, UIHelper.findHistoryActivity(type));
			intent.PutExtra(EXTRA_OWNER, hid);
			intent.SetFlags(ActivityFlags.ClearTop);
			this.StartActivity(intent);
			this.Finish();
		}

		/// <summary>
		/// Up goes to the home tab screen for the same owner, clearing activities above it, instead
		/// of just finishing.
		/// </summary>
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
		    // This is called when the Home (Up) button is pressed
		    // in the Android Action Bar.
		    if (item.ItemId == Android.Resource.Id.Home) {
                var intent = new Intent(this, typeof(HomeTabActivity));
		        intent.PutExtra(EXTRA_OWNER, hid);
                intent.SetFlags(ActivityFlags.ClearTop);
                this.StartActivity(intent);
                this.Finish();
		        return true;
		    }

		    return base.OnOptionsItemSelected (item);
		}

		protected override void OnDestroy ()
		{
			// Clears the static device id for this T and detaches the network handler, in case no
			// network loss arrived to remove it, before the base teardown and a forced garbage
			// collection.
			MeasureValueHistoryActivity<T>.deviceId = null;
			core.NetworkLosted -= _netwokLosted;
			base.OnDestroy ();
			GC.Collect ();
		}
	}
}
