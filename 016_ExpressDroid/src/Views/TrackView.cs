/*
 * Shows a tracked-jobs screen with two tabs, saved and applied, above a child job list. When the
 * view is created, it loads a job-list view model, reuses or adds a tagged child list fragment,
 * then builds the tabs and listens for tab changes. A tab change clears the list selection and
 * runs the saved or applied command, chosen by tab position. Refresh events from the view model
 * are passed on to the list fragment, and contextual help gets callbacks that locate a tab bar
 * button and a list item on screen.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Google.Android.Material.Tabs;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.Services.ContextualHelp.Impl;
using MvvmCross.Binding.Extensions;

namespace Express.Droid.Views
{
    [global::Android.Runtime.Register("express.droid.views.TrackView")]
    public class TrackView : BaseFragment<ViewModels.TrackViewModel>,
        TabLayout.IOnTabSelectedListener
    {
        private TabLayout _pageTabs;
        private JobSearchTableView _listingsFragment;
        private View _view;

        protected override int FragmentId
        {
            get { return Resource.Layout.TrackView; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is kept in a field because the tab-bar help callback uses it as its anchor.
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            // The list is set up before the tabs are looked up, so the list and its refresh
            // handler exist even when the tabs are missing.
            InitJobSearchTableView(savedInstanceState);

            var pageTabs = _view.FindViewById<TabLayout>(Resource.Id.track_view_tabs);
            if (pageTabs == null)
            {
                Logger.Error("Failed to find track view");
                return _view;
            }

            _pageTabs = pageTabs;
            // The order of the tabs matters: OnTabSelected treats position 0 as saved and any
            // other position as applied.
            _pageTabs.AddTab(_pageTabs.NewTab().SetText(ViewModel.SavedButtonTitle));
            _pageTabs.AddTab(_pageTabs.NewTab().SetText(ViewModel.AppliedButtonTitle));
            _pageTabs.AddOnTabSelectedListener(this);

            return _view;
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            // The selection is cleared before the list switches, so no selected item carries over
            // into the other list.
            ViewModel.SearchTableViewModel.DeselectAll();
            if (_pageTabs.SelectedTabPosition == 0)
            {
                ViewModel.SavedCommand.Execute(tab);
            }
            else
            {
                ViewModel.AppliedCommand.Execute(tab);
            }
        }

        private void InitJobSearchTableView(Bundle bnd)
        {
            var loader = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxViewModelLoader>();
            ViewModel.SearchTableViewModel =
                Express.Extensions.MvxExtensions.LoadViewModel<ViewModels.Search.JobSearchTableViewModel>(loader);
            // Swipe-to-remove is set only here, from the view state at creation time, and is on
            // only for saved jobs.
            ViewModel.SearchTableViewModel.SwipeToRemoveEnabled = ViewModel.CurrentViewState ==
                                                                  ViewModels.WatchlistViewState.SavedJobs;
            // After the fragment is recreated, the child manager may already hold the list under
            // this tag. Reusing it avoids adding a second copy. Only a newly created list is added
            // by a transaction, and both kinds get the new view model.
            _listingsFragment = ChildFragmentManager.FindFragmentByTag("track_list") as JobSearchTableView;
            var restored = _listingsFragment != null;
            if (!restored)
                _listingsFragment = (JobSearchTableView)Activator.CreateInstance(typeof(JobSearchTableView));
            if (_listingsFragment != null)
            {
                _listingsFragment.ViewModel = ViewModel.SearchTableViewModel;
                if (!restored)
                {
                    var fragmentTrans = ChildFragmentManager.BeginTransaction();
                    fragmentTrans.Add(Resource.Id.jobsearchtable_container, _listingsFragment, "track_list");
                    fragmentTrans.Commit();
                }
            }

            // Refresh requests from the view model go to whichever list fragment was set up above.
            ViewModel.RecyclerViewRefresh += (sender, e) => { _listingsFragment.RefreshRecyclerView(); };
        }

        public override void OnHide()
        {
            base.OnHide();
            MvxTabsViewPresenter.HideBottomSheet();
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        public override void OnResume()
        {
            base.OnResume();
            _listingsFragment.SetScrollingEnabled(true);
        }

        public override void SetupContextualHelpPositionProviders()
        {
            ViewModel.TabBarButtonPositionProvider = () =>
            {
                var height = ((TabBarView)Activity).TabBarViewHeight;
                var tabsCount = ((TabBarView)Activity).TabsCount;
                // A height of zero or less means the tab bar has no size yet, so no position is
                // reported.
                if (height <= 0) return null;

                // For example, 1080 px across 5 tabs gives a tabWidth of 216, so x = 216 + 72 =
                // 288, one third into the second tab. y is 30 px less than the tab bar height.
                var tabWidth = Resources.DisplayMetrics.WidthPixels / tabsCount;
                const int buttonPadding = 30;
                var y = height - buttonPadding;
                var x = tabWidth + tabWidth / 3;

                return new ContextualHelpElementData(_view, x, y, true);
            };

            ViewModel.TrackItemDistancePositionProvider = GetTrackItemDistancePosition;
        }

        #region Contextual Helper

        private ContextualHelpElementData GetTrackItemDistancePosition(int position)
        {
            // Nothing is reported while the list has no recycler view or no items.
            if (_listingsFragment?.recyclerView == null ||
                _listingsFragment?.recyclerView?.ItemsSource?.Count() == 0)
            {
                return null;
            }

            var holder = _listingsFragment.recyclerView.FindViewHolderForLayoutPosition(position);
            var location = new int[2];
            var locationView = holder?.ItemView?.FindViewById(Resource.Id.jobsearchtableview_item_root2);
            // If the item has no view holder or no root view, location stays at 0,0, so the help
            // element points at the window origin.
            locationView?.GetLocationInWindow(location);

            return new ContextualHelpElementData(_listingsFragment.View, location[0], location[1]);
        }

        #endregion
    }
}
