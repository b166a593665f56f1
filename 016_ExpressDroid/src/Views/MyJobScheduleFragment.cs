/*
 * Hosts the job schedule as a swipeable pager of page fragments built from the view model's Pages,
 * kept in step with the view model's CurrentPageIndex in both directions. A swipe writes the page
 * index to the view model, and property changes for CurrentPageIndex or Pages move the pager or
 * rebuild its adapter. Each page fragment reports when it has finished loading, and this fragment
 * reports its own completion only once the count matches the adapter's page count. It also
 * installs position providers on the view model, which contextual help calls later to locate the
 * clock-in, clock-out, time and first scheduled day elements.
 */
using Android.App;

using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;

using Express.Droid.Adapters;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.Droid.Views.CustomControls;
using Express.Services.ContextualHelp.Impl;
using Express.ViewModels.MyJobs;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Express.Droid.CustomControls;
using Android.Animation;
using Android.Graphics;
using AndroidX.SwipeRefreshLayout.Widget;
using Express.Extensions;
using MvvmCross.WeakSubscription;
using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using Android.Views;
using Android.OS;

namespace Express.Droid.Views
{
    [Activity(Label = "MyJobScheduleFragment")]
    public class MyJobScheduleFragment : BaseFragment<MyJobScheduleViewModel>, ViewPager.IOnPageChangeListener
    {
        private CustomViewPager _viewPager;
        private CalendarWeekView _calendarWeekView;

        /// <summary>
        /// Set to true when CreateContextualHelp cannot get a page fragment for the current index,
        /// and to false once providers were bound to one.
        /// </summary>
        private bool _contextualHelpDialog;
        private View _view;

        private MvxViewPagerAdapter<MyJobSchedulePageViewModel, MyJobSchedulePageFragment> _pagerAdapter;

        private SwipeRefreshLayout _swipeRefreshLayout;
        private MvxNotifyPropertyChangedEventSubscription _viewModelSubscription;
        /// <summary>
        /// Counts page fragments that reported loaded; OnFragmentFinished compares it with the
        /// adapter's page count.
        /// </summary>
        private int _fragmentFinishedCount;

        protected override int FragmentId => Resource.Layout.fragment_tabbar_myjobs_schedule;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);
            _swipeRefreshLayout = _view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            // The adapter is built before the pager lookup, so _pagerAdapter exists even when the
            // pager is missing from the layout.
            _pagerAdapter = new MvxViewPagerAdapter<MyJobSchedulePageViewModel, MyJobSchedulePageFragment>(ChildFragmentManager, GetFragmentsInfoFromViewModel());

            CustomViewPager pager = _view.FindViewById<CustomViewPager>(Resource.Id.myjobs_schedulePages);
            if (pager == null)
            {
                Logger.Error("Failed to find job schedule view pager");
            }
            else
            {
                _viewPager = pager;
                _viewPager.Adapter = _pagerAdapter;
                // Keeps up to seven pages on each side of the current one alive, so they are not
                // recreated while swiping.
                _viewPager.OffscreenPageLimit = 7;
                _viewPager.SetCurrentItem(ViewModel.CurrentPageIndex, false);
                _viewPager.AddOnPageChangeListener(this);
                _viewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;
            }

            // A weak subscription lets the view model hold no strong reference to this fragment;
            // the returned subscription is kept in a field because the subscription ends once it
            // is collected.
            _viewModelSubscription = ViewModel.WeakSubscribe(ViewModelPropertyChanged);

            _calendarWeekView = _view.FindViewById<CalendarWeekView>(Resource.Id.scheduleWeekView);

            // Top padding equals the pin dot drawable's intrinsic height minus 2 px; a 40 px
            // drawable gives 38 px.
            var margin = Resources.GetDrawable(Resource.Drawable.dot_mapspin, null).IntrinsicHeight - 2;
            _view.SetPadding(0, margin, 0, 0);

            return _view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Unhooks the handler added in OnCreateView so the pager no longer references it after
            // the view is gone.
            if (_viewPager != null) _viewPager.PageScrollStateChanged -= ViewPager_PageScrollStateChanged;
        }

        private void ViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            if (_swipeRefreshLayout != null)
            {
                // Pull-to-refresh is enabled only while the pager is idle, so a horizontal swipe
                // between pages is not taken as a refresh gesture.
                _swipeRefreshLayout.Enabled = (e.State == ViewPager.ScrollStateIdle);
            }
        }

        /// <summary>
        /// One FragmentInfo per page view model, each wired to FragmentFinishedLoading so every
        /// page the adapter creates reports back here.
        /// </summary>
        private IEnumerable<MvxViewPagerAdapter<MyJobSchedulePageViewModel, MyJobSchedulePageFragment>.FragmentInfo> GetFragmentsInfoFromViewModel()
        {
            return ViewModel.Pages.Select(vm => new MvxViewPagerAdapter<MyJobSchedulePageViewModel, MyJobSchedulePageFragment>.FragmentInfo
            {
                ViewModel = vm,
                OnFragmentFinishedLoading = FragmentFinishedLoading,
            });
        }

        private void FragmentFinishedLoading(Fragment fragment)
        {
            _fragmentFinishedCount++;
            OnFragmentFinished();
        }

        /// <summary>
        /// With five pages, the base completion fires only on the fifth report; earlier calls do
        /// nothing.
        /// </summary>
        public override void OnFragmentFinished()
        {
            if (_fragmentFinishedCount == _viewPager.Adapter.Count)
                base.OnFragmentFinished();
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty property name means all properties changed, so both branches run.
            if (e.PropertyName.IsNullOrEmpty() || e.PropertyName == nameof(MyJobScheduleViewModel.CurrentPageIndex))
            {
                _viewPager.SetCurrentItem(ViewModel.CurrentPageIndex, false);
            }

            if (e.PropertyName.IsNullOrEmpty() || e.PropertyName == nameof(MyJobScheduleViewModel.Pages))
            {
                // A new adapter is built from the current Pages, and CurrentPageIndex is applied
                // again afterwards so the pager shows the view model's page on the new adapter.
                _pagerAdapter = new MvxViewPagerAdapter<MyJobSchedulePageViewModel, MyJobSchedulePageFragment>(ChildFragmentManager, GetFragmentsInfoFromViewModel());
                _viewPager.Adapter = _pagerAdapter;
                _viewPager.SetCurrentItem(ViewModel.CurrentPageIndex, false);
            }
        }

        #region Contextual Help

        /// <summary>
        /// The providers are closures over the given page fragment, so each measures that page when
        /// contextual help calls it, not now. Y values are made relative to the navigation
        /// controller's view: a button at screen Y 900 with the view at Y 200 gives 700. Nothing is
        /// installed when no controller view is found.
        /// </summary>
        public void SetupContextualHelpPositionProviders(MyJobSchedulePageFragment currentPageView)
        {
            var targetView = GetDroidNavigationController()?.View;
            if (targetView == null) return;

            ViewModel.CurrentClockInPositionProvider = () =>
            {
                var vm = currentPageView.ViewModel;

                // The clock-in provider returns null unless the page both shows and allows
                // clock-in, so help is not pointed at a hidden or disabled button.
                if (vm.ShowClockIn && vm.CanClockIn)
                {
                    var viewPosition = GetViewPosition(targetView);
                    var btnPosition = currentPageView.ClockInButtonPosition();

                    return new ContextualHelpElementData(targetView, btnPosition.Item1, btnPosition.Item2 - viewPosition[1], btnPosition.Item3);
                }

                return null;
            };

            ViewModel.CurrentTimePositionProvider = () =>
            {
                if (!currentPageView.ViewModel.IsTimeLoggingEnabled) return null;

                var viewPosition = GetViewPosition(targetView);
                var timePos = currentPageView.ContentClockPosition();

                return new ContextualHelpElementData(targetView, timePos.Item1, timePos.Item2 - viewPosition[1]);
            };

            ViewModel.FirstScheduledDayPositionProvider = () =>
            {
                if (_calendarWeekView != null)
                {
                    var viewPosition = GetViewPosition(targetView);
                    var pos = _calendarWeekView.GetFirstScheduledDayPosition();

                    return new ContextualHelpElementData(targetView, pos.Item1, pos.Item2 - viewPosition[1]);
                }

                return null;
            };

            ViewModel.ClockOutPositionProvider = () =>
            {
                var vm = currentPageView.ViewModel;
                var viewPosition = GetViewPosition(targetView);
                var btnPosition = currentPageView.ClockOutButtonPosition();

                return new ContextualHelpElementData(targetView, btnPosition.Item1, btnPosition.Item2 - viewPosition[1], btnPosition.Item3);
            };
        }

        private Fragment GetDroidNavigationController()
        {
            // Walks up the parent chain until it reaches a DroidNavigationController that has no
            // parent fragment of its own.
            var parent = ParentFragment;
            while (!(parent is DroidNavigationController) || parent.ParentFragment != null) parent = parent.ParentFragment;

            return parent;
        }

        /// <summary>
        /// Fills a two-element array with the view's X and Y on screen.
        /// </summary>
        private int[] GetViewPosition(View view)
        {
            int[] pos = new int[2];
            view.GetLocationOnScreen(pos);
            return pos;
        }

        public void CreateContextualHelp()
        {
            // Asks the adapter for the fragment at the current index; when it is a page fragment
            // the providers are bound to it, otherwise the flag is set.
            if (_pagerAdapter != null)
            {
                if (_pagerAdapter.InstantiateItem(_viewPager, _viewPager.CurrentItem) is MyJobSchedulePageFragment fragment)
                {
                    SetupContextualHelpPositionProviders(fragment);
                    _contextualHelpDialog = false;
                    return;
                }
            }

            _contextualHelpDialog = true;
        }

        #endregion

        #region Page Change
        public void OnPageScrollStateChanged(int state)
        {
        }

        /// <summary>
        /// Runs repeatedly during a swipe, so the providers are bound again to whichever page is
        /// current at each step.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            var currentPage = (MyJobSchedulePageFragment)_pagerAdapter.InstantiateItem(_viewPager, _viewPager.CurrentItem);

            SetupContextualHelpPositionProviders(currentPage);
        }

        public void OnPageSelected(int position)
        {
            // If the view model raises a change for CurrentPageIndex, ViewModelPropertyChanged
            // sets the pager to this same index without animation, before contextual help is bound
            // to the new page.
            ViewModel.CurrentPageIndex = position;
            CreateContextualHelp();
        }
        #endregion
    }
}
