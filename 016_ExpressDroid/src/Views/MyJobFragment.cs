/*
 * Tabbed job screen that hosts child fragments in a non-swipeable view pager, with the pages
 * supplied by a strategy chosen from the view model's MyJobMode. Bindings push the view model's
 * JobViewState and three enabled flags into properties here: JobViewState moves the pager and
 * selects a tab, and every one of these setters restyles the tabs. Page changes go back to the
 * view model through UpdateSelection. Outside interview mode, data updates from the schedule and
 * details view models redraw the map on the third page, and child fragments report loading through
 * FragmentFinishedLoading.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Express.Core;
using Express.Droid.Adapters;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.Droid.Views.CustomControls;
using Express.Droid.Views.MyJob;
using Express.ViewModels.MyJobs;
using Express.ViewModels;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding;

namespace Express.Droid.Views
{
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    [Register("express.droid.views.MyJobFragment")]
    public class MyJobFragment : BaseFragment<MyJobViewModel>, CustomViewPagerDelegate
    {
        private TabLayout _pageTabs;
        private CustomViewPager _viewPager;
        private MvxViewPagerFragmentAdapter _adapter;
        private View _myJobsView;

        /// <summary>
        /// Set in OnCreateView; supplies the pages, the tabs to restyle with their enabled flag,
        /// and the rule for which tabs can be selected.
        /// </summary>
        private MyJobStrategy _myJobStrategy;

        private bool _detailsEnabled;

        private bool _scheduleEnabled;

        private bool _locationEnabled;

        private MyJobState _jobViewState;

        /// <summary>
        /// Number of child fragments that have reported loading; reset to zero on each view
        /// creation.
        /// </summary>
        private int _fragmentFinishedCount;

        protected override int FragmentId => Resource.Layout.view_myjobs;

        /// <summary>
        /// Each flag setter restyles the tabs, so it needs _pageTabs and _myJobStrategy to be set
        /// up already.
        /// </summary>
        public bool DetailsEnabled
        {
            get => _detailsEnabled;
            set
            {
                _detailsEnabled = value;
                RefreshTabsStyle();
            }
        }

        public bool ScheduleEnabled
        {
            get => _scheduleEnabled;
            set
            {
                _scheduleEnabled = value;
                RefreshTabsStyle();
            }
        }
        public bool LocationEnabled
        {
            get => _locationEnabled;
            set
            {
                _locationEnabled = value;
                RefreshTabsStyle();
            }
        }

        public MyJobMode MyJobMode => ViewModel.MyJobMode;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _myJobsView = base.OnCreateView(inflater, container, savedInstanceState);
            _fragmentFinishedCount = 0;

            _viewPager = _myJobsView.FindViewById<CustomViewPager>(Resource.Id.my_jobs_view_pager);
            _pageTabs = _myJobsView.FindViewById<TabLayout>(Resource.Id.tabs);

            if (MyJobMode == MyJobMode.AsInterviewView)
            {
                _myJobStrategy = new MyJobAsInterviewStrategy(ViewModel);
            }
            else
            {
                _myJobStrategy = new MyJobAsDetailsStrategy(ViewModel);
            }

            // FragmentFinishedLoading is passed to the strategy so the pages it creates can report
            // when they have loaded.
            _adapter = new MvxViewPagerFragmentAdapter(Context, ChildFragmentManager, _myJobStrategy.GetFragments(FragmentFinishedLoading));
            _viewPager.Adapter = _adapter;
            // Keeps up to two pages on each side of the current one alive; with three pages, all
            // of them stay instantiated.
            _viewPager.OffscreenPageLimit = 2;
            // Swiping is off; as the delegate, this fragment answers CanSelectTab for the pager by
            // deferring to the strategy.
            _viewPager.IsSwipingEnabled = false;
            _viewPager.Delegate = this;
            _viewPager.PageTabs = _pageTabs;

            // This creates the tabs from the adapter's pages, so they exist before SetTabsStyle
            // and the bindings address them by index.
            _pageTabs.SetupWithViewPager(_viewPager);

            var layoutParams = _viewPager.LayoutParameters as ViewGroup.MarginLayoutParams;
            if (layoutParams != null)
            {
                // Pulls the pager up by the height of the input field background; BringToFront
                // below keeps the tabs drawn over the overlap.
                layoutParams.TopMargin = -this.Resources.GetDrawable(Resource.Drawable.input_field_background).IntrinsicHeight;
            }
            
            SetTabsStyle();

            _pageTabs.BringToFront();

            // Bindings are applied only after the pager, tabs and strategy exist, because the
            // bound setters use all three.
            var set = this.CreateBindingSet<MyJobFragment, MyJobViewModel>();
            set.Bind(this).For(nameof(JobViewState)).To(vm => vm.JobViewState);
            set.Bind(this).For(nameof(DetailsEnabled)).To(vm => vm.DetailsEnabled);
            set.Bind(this).For(nameof(ScheduleEnabled)).To(vm => vm.ScheduleEnabled);
            set.Bind(this).For(nameof(LocationEnabled)).To(vm => vm.LocationEnabled);
            set.Apply();

            _viewPager.PageSelected += (sender, e) =>
            {
                // The cast relies on MyJobState's values following page order, the same mapping
                // the JobViewState setter uses: details 0, schedule 1, location 2.
                ViewModel.UpdateSelection((MyJobState)e.Position);
            };

            if (MyJobMode != MyJobMode.AsInterviewView)
            {
                // Subscribed under the same mode check as the removal in OnDestroyView, so each
                // handler added here is removed again.
                ViewModel.MyJobScheduleViewModel.DataUpdated += OnScheduleDataUpdated;
                ViewModel.MyJobDetailsViewModel.DataUpdated += OnDetailsDataUpdated;
            }


            return _myJobsView;
        }

        public override void OnDestroyView()
        {
            if (MyJobMode != MyJobMode.AsInterviewView)
            {
                ViewModel.MyJobScheduleViewModel.DataUpdated -= OnScheduleDataUpdated;
                ViewModel.MyJobDetailsViewModel.DataUpdated -= OnDetailsDataUpdated;
            }

            base.OnDestroyView();
        }

        /// <summary>
        /// Gets the page at the third tab from the adapter and takes the last fragment of its
        /// navigation controller. If that fragment is the map fragment, the map is redrawn with the
        /// schedule job details; a null controller or another fragment type is skipped.
        /// </summary>
        private void OnScheduleDataUpdated(object s, EventArgs ev)
        {
            (((DroidNavigationController)_adapter.InstantiateItem(_viewPager, _pageTabs.GetTabAt(2).Position))?.GetLastFragment()
                as MyJobMapItemFragment)?.UpdateMap(ViewModel.MyJobScheduleViewModel.JobDetails);
        }

        private void OnDetailsDataUpdated(object s, EventArgs ev)
        {
            (((DroidNavigationController)_adapter.InstantiateItem(_viewPager, _pageTabs.GetTabAt(2).Position))?.GetLastFragment()
                as MyJobMapItemFragment)?.UpdateMap(ViewModel.MyJobDetailsViewModel.JobDetails);
        }

        /// <summary>
        /// Sets the first tab's title, tag and icon in every mode; tabs 1 and 2 are styled only
        /// outside interview mode.
        /// </summary>
        private void SetTabsStyle()
        {
            _pageTabs.GetTabAt(0)
                    .SetText(ViewModel.DetailsButtonTitle)
                    .SetTag("DetailsTab")
                    .SetIcon(Resource.Drawable.ic_details);

            if (MyJobMode != MyJobMode.AsInterviewView)
            {
                _pageTabs.GetTabAt(1)
                    .SetText(ViewModel.ScheduleButtonTitle)
                    .SetTag("ScheduleTab")
                    .SetIcon(Resource.Drawable.ic_calendar);
                
                _pageTabs.GetTabAt(2)
                    .SetText(ViewModel.LocationButtonTitle)
                    .SetTag("LocationTab")
                    .SetIcon(Resource.Drawable.ic_location);
            }
        }
        /// <summary>
        /// Moves the pager with smooth scrolling and selects the matching tab; any other value
        /// leaves the page unchanged but still restyles the tabs.
        /// </summary>
        public MyJobState JobViewState
        {
            get => _jobViewState;
            set
            {
                _jobViewState = value;
                switch (_jobViewState)
                {
                    case MyJobState.JobDetails:
                        _viewPager.SetCurrentItem(0, true);
                        _pageTabs.GetTabAt(0).Select();
                        break;
                    case MyJobState.JobSchedule:
                        _viewPager.SetCurrentItem(1, true);
                        var scheduleTab = _pageTabs.GetTabAt(1);
                        scheduleTab.Select();
                        (((DroidNavigationController)_adapter.InstantiateItem(_viewPager, _viewPager.CurrentItem))?.GetLastFragment() as MyJobScheduleFragment)?.CreateContextualHelp();
                        break;
                    case MyJobState.JobLocation:
                        _viewPager.SetCurrentItem(2, true);
                        _pageTabs.GetTabAt(2).Select();
                        break;
                    default:
                        break;
                }

                RefreshTabsStyle();
            }
        }

        private void RefreshTabsStyle()
        {
            // For each enabled/tab pair from the strategy, the selected tab gets bold text and the
            // others normal, while the enabled flag picks the colors.
            foreach (var refreshableTab in _myJobStrategy.GetRefreshableTabs(_pageTabs))
            {
                var tab = refreshableTab.Item2;
                SetTabTypefaceStyle(tab, tab.IsSelected ? Android.Graphics.TypefaceStyle.Bold : Android.Graphics.TypefaceStyle.Normal, refreshableTab.Item1);
            }
        }

        private void SetTabTypefaceStyle(TabLayout.Tab tab, TypefaceStyle style, bool enabled)
        {
            var activeColor = Color.White;
            var disabledColor = new Color(ContextCompat.GetColor(Context, Resource.Color.express_gray_63));

            // Walks the TabLayout's view tree: its first child holds one view per tab, and child 1
            // of that view is used as the title TextView.
            var tabWidget = ((_pageTabs.GetChildAt(0) as ViewGroup)?.GetChildAt(tab.Position) as ViewGroup)?.GetChildAt(1) as TextView;
            tabWidget.SetTypeface(tabWidget.Typeface, style);
            if (enabled)
            {
                tabWidget.SetTextColor(activeColor);
                // Icon alpha follows the alpha of the chosen color: 255 for white, or the gray
                // resource's alpha when the tab is disabled.
                tab?.Icon?.SetAlpha(Color.GetAlphaComponent(activeColor));
            }
            else
            {
                tabWidget.SetTextColor(disabledColor);
                tab?.Icon?.SetAlpha(Color.GetAlphaComponent(disabledColor));
            }
        }

        public bool CanSelectTab(int index)
        {
            return _myJobStrategy.CanSelectTab(index);
        }

        private void FragmentFinishedLoading(AndroidX.Fragment.App.Fragment fragment)
        {
            _fragmentFinishedCount++;

            // Fires once, when the count reaches one less than the page count; with three pages
            // that is the second report, and later reports move past it.
            if (_fragmentFinishedCount == _viewPager.Adapter.Count - 1)
            {
                ViewModel.OnFinishedLoading();
            }
        }
    }
}
