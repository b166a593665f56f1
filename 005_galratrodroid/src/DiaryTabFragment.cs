/*
 * Shows one user's health diary as a toolbar above five tabs. OnCreate takes the shared AppCore
 * and the hosting AppCompatActivity. OnCreateView inflates the layout, finds the diary owner from
 * the "hid" argument, then builds the toolbar and the tabs. Choosing a tab swaps a new child
 * fragment into the content area, and the toolbar's add button and the analysis image button each
 * open an activity with the owner's hid. OnDestroy detaches the handlers, disposes the cached
 * views and tabs, and clears the action bar.
 */
using System;
using System.Text;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using galratro.domain;
using Android.Widget;
using galratro.application;
using Android.Content;
using Android.Support.Design.Widget;

namespace galratro.droid
{
	/// <summary>
	/// The fragment is its own navigation click listener, so taps on the toolbar's up arrow arrive
	/// at OnClick.
	/// </summary>
	public class DiaryTabFragment: Android.Support.V4.App.Fragment,View.IOnClickListener
	{
		private AppCore core;

		private User owner;

		private Android.Support.V7.Widget.Toolbar toolbar;

		private TextView toolbarTitle;

		private Button toolbarButton;

		private TabLayout tabLayout;

		private TabLayout.Tab tabAll;

		private TabLayout.Tab tabDiet;

		private TabLayout.Tab tabActivity;

		private TabLayout.Tab tabMedicine;

		private TabLayout.Tab tabCheck;

		private ImageButton ibHealthAnalysis;

		private View view;

		/// <summary>
		/// Key for the owner's hid: read from Arguments in OnCreateView and written into every
		/// intent this fragment starts.
		/// </summary>
		public const string OWNER_HID = "hid";

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			core = ApplicationCore.instance;

			// parentActivity is set only when the host is an AppCompatActivity.
			if (Activity is Android.Support.V7.App.AppCompatActivity) {
				parentActivity = Activity as Android.Support.V7.App.AppCompatActivity;
			}
		}

		private Android.Support.V7.App.AppCompatActivity parentActivity;

		public override void OnDestroy ()
		{
			base.OnDestroy ();

			core = null;

			owner = null;

			// releaseToolbar and releaseUI detach each handler before they dispose its view, so
			// the Java views stop calling back into this fragment.
			releaseToolbar ();

			releaseUI ();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The layout must be inflated first, because initToolbar and initUI look up every
			// widget through view.
			view = inflater.Inflate (Resource.Layout.fragment_diary_tab, container, false);

			// The fragment must be created with an Arguments bundle that holds the owner's hid.
			// The user found here is the owner for the toolbar, the tabs and the intents.
			var hid = Arguments.GetString (OWNER_HID);

			owner = core.userWithHID (hid);

			initToolbar ();

			initUI ();

			return view;
		}

		private void initToolbar(){
			toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar> (Resource.Id.toolbar);
			toolbarTitle = toolbar.FindViewById<TextView> (Resource.Id.toolbar_title);
			toolbarButton = toolbar.FindViewById<Button> (Resource.Id.toolbar_button);

			parentActivity.SetSupportActionBar (toolbar);
			parentActivity.SupportActionBar.SetDisplayShowTitleEnabled (false);

			toolbarTitle.Text = core.lang ("HEALTH_DIARY");
			toolbarButton.Text = core.lang ("ADD");

			// If the current user's purpose is WeHealth, the up arrow is hidden. Otherwise this
			// setting is left unchanged.
			if (core.CurrentUser.purpose == UserPurpose.WeHealth) {
				parentActivity.SupportActionBar.SetDisplayHomeAsUpEnabled (false);
			}

			// Only the owner can add entries. The add button shows when the current user equals
			// owner (compared with ==) and is removed from the layout otherwise.
			toolbarButton.Visibility = core.CurrentUser == owner ? ViewStates.Visible : ViewStates.Gone;
			toolbar.SetNavigationOnClickListener (this);
			toolbarButton.Click += onToolBarClick;
		}

		private void initUI(){
			tabLayout = view.FindViewById<TabLayout> (Resource.Id.layout_tabLayout);
			tabAll = tabLayout.NewTab ();
			tabDiet = tabLayout.NewTab ();
			tabActivity = tabLayout.NewTab ();
			tabMedicine = tabLayout.NewTab ();
			tabCheck = tabLayout.NewTab ();
			// The handler is attached before the tabs are added. TabLayout selects the first tab
			// added to an empty layout, which fires onTabSelected and fills the content with the
			// "all" view on start.
			tabLayout.TabSelected += onTabSelected;
			tabLayout.AddTab (tabAll.SetText (core.lang ("HEALTH_DIARY_ALL")));
			tabLayout.AddTab (tabDiet.SetText (core.lang ("HEALTH_DIARY_DIET")));
			tabLayout.AddTab (tabActivity.SetText (core.lang ("HEALTH_DIARY_ACTIVITY")));
			tabLayout.AddTab (tabMedicine.SetText (core.lang ("HEALTH_DIARY_MEDICINE")));
			tabLayout.AddTab (tabCheck.SetText (core.lang ("HEALTH_DIARY_CHECK")));

			ibHealthAnalysis = view.FindViewById<ImageButton> (Resource.Id.fdt_imgHealthAnalysis);
			ibHealthAnalysis.Click += onToolBarClick;
		}

		/// <summary>
		/// Each selection builds a new child fragment for the owner and replaces whatever is in
		/// layout_tabContent. No back stack entry is added, so back does not return to the earlier
		/// tab. The four category tabs share DiaryTabCategoryFragment and differ only in
		/// HealthDiaryType.
		/// </summary>
		private void onTabSelected(object sender,TabLayout.TabSelectedEventArgs e){
			if (e.Tab == tabAll) {
				DiaryTabEntireFragment fragment = new DiaryTabEntireFragment ();
				fragment.Owner = owner;
				ChildFragmentManager.BeginTransaction ().Replace (Resource.Id.layout_tabContent, fragment).Commit ();
			}
			if (e.Tab == tabDiet) {
				DiaryTabCategoryFragment fragment = new DiaryTabCategoryFragment ();
				fragment.Owner = owner;
				fragment.HealthDiaryType = "diet";
				ChildFragmentManager.BeginTransaction ().Replace (Resource.Id.layout_tabContent, fragment).Commit ();
			}
			if (e.Tab == tabActivity) {
				DiaryTabCategoryFragment fragment = new DiaryTabCategoryFragment ();
				fragment.Owner = owner;
				fragment.HealthDiaryType = "activity";
				ChildFragmentManager.BeginTransaction ().Replace (Resource.Id.layout_tabContent, fragment).Commit ();
			}
			if (e.Tab == tabMedicine) {
				DiaryTabCategoryFragment fragment = new DiaryTabCategoryFragment ();
				fragment.Owner = owner;
				fragment.HealthDiaryType = "medicine";
				ChildFragmentManager.BeginTransaction ().Replace (Resource.Id.layout_tabContent, fragment).Commit ();
			}
			if (e.Tab == tabCheck) {
				DiaryTabCategoryFragment fragment = new DiaryTabCategoryFragment ();
				fragment.Owner = owner;
				fragment.HealthDiaryType = "check";
				ChildFragmentManager.BeginTransaction ().Replace (Resource.Id.layout_tabContent, fragment).Commit ();
			}
		}

		/// <summary>
		/// Shared by the toolbar add button and the health analysis image button. The sender
		/// decides which activity opens, and both activities get the owner's hid under OWNER_HID.
		/// </summary>
		private void onToolBarClick(object sender,EventArgs e){
			if (sender == toolbarButton) {
				var intent = new Intent (Activity, typeof(DiaryNewEditActivity));
				intent.PutExtra (OWNER_HID,owner.Hid);
				StartActivity (intent);
			}
			if (sender == ibHealthAnalysis) {
				var intent = new Intent (Activity, typeof(HealthAnalysisActivity));
				intent.PutExtra (OWNER_HID, owner.Hid);
				StartActivity (intent);
			}
		}

		private void releaseToolbar(){
			if (toolbarButton != null) {
				toolbarButton.Click -= onToolBarClick;
				toolbarButton.Dispose ();
				toolbarButton = null;
			}
			if (toolbarTitle != null) {
				toolbarTitle.Dispose ();
				toolbarTitle = null;
			}
			if (toolbar != null) {
				toolbar.Dispose ();
				toolbar = null;
			}

			// Removes the toolbar as the activity's action bar before parentActivity is dropped.
			parentActivity.SetSupportActionBar (null);

			parentActivity = null;
		}

		private void releaseUI(){
			if (ibHealthAnalysis != null) {
				ibHealthAnalysis.Click -= onToolBarClick;
				ibHealthAnalysis.Dispose ();
				ibHealthAnalysis = null;
			}
			if (tabLayout != null) {
				tabLayout.TabSelected -= onTabSelected;
				tabLayout.Dispose ();
				tabLayout = null;
			}
			if (tabAll != null) {
				tabAll.Dispose ();
				tabAll = null;
			}
			if (tabDiet != null) {
				tabDiet.Dispose ();
				tabDiet = null;
			}
			if (tabActivity != null) {
				tabActivity.Dispose ();
				tabActivity = null;
			}
			if (tabMedicine != null) {
				tabMedicine.Dispose ();
				tabMedicine = null;
			}
			if (tabCheck != null) {
				tabCheck.Dispose ();
				tabCheck = null;
			}
		}

		/// <summary>
		/// A tap on the up arrow pops one entry off the parent fragment's child back stack. It does
		/// nothing when that stack is empty.
		/// </summary>
		public void OnClick (View v)
		{
			if (ParentFragment.ChildFragmentManager.BackStackEntryCount > 0) {
				ParentFragment.ChildFragmentManager.PopBackStack ();
			}
		}
	}
}
