/*
 * Fragment that pages through office details with a ViewPager. It shows one OfficeDetailsFragment
 * for each OfficeDetailsViewModel supplied by the pager view model. The pager starts at
 * CurrentOfficeIndex and writes the index back whenever a page is selected. It tells the adapter
 * which page is on show when the fragment is shown and after each selection.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Express.Droid.Adapters;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels.Offices;

namespace Express.Droid.Views
{
    [ExpressTabBarMvxModal(true)]
    [Register("express.droid.views.OfficeDetailsPagerFragment")]
    class OfficeDetailsPagerFragment : BaseFragment<OfficeDetailsPagerViewModel>, ViewPager.IOnPageChangeListener
    {
        private ViewPager _viewPager;
        private View _view;
        
        protected override int FragmentId => Resource.Layout.office_details_pager_fragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            // The child fragment manager is used so the office pages are nested inside this
            // fragment rather than added to the activity.
            var pagerAdapter = new MvxLightViewPagerAdapter<OfficeDetailsViewModel, OfficeDetailsFragment>(ChildFragmentManager, ViewModel);
            var viewPager = _view.FindViewById<ViewPager>(Resource.Id.officeDetailsPager);
            // When the pager is missing, the error is logged, no adapter is attached and
            // _viewPager stays null.
            if (viewPager is null)
            {
                Logger.Error("Failed to find office details view pager");
            }
            else
            {
                _viewPager = viewPager;
                _viewPager.Adapter = pagerAdapter;
                _viewPager.AddOnPageChangeListener(this);
                _viewPager.CurrentItem = ViewModel.CurrentOfficeIndex;
            }

            // OnShow is started without being awaited, so view creation returns while the base
            // OnShow may still be running.
            OnShow();

            return _view;
        }

        public override async Task OnShow()
        {
            await base.OnShow();
            OnShowPage(_viewPager.CurrentItem);
        }

        private void OnShowPage(int page)
        {
            // The null-conditional operators make this do nothing when there is no pager or its
            // adapter is of another type.
            var pagerAdapter = _viewPager?.Adapter as MvxLightViewPagerAdapter<OfficeDetailsViewModel, OfficeDetailsFragment>;
            pagerAdapter?.SetOnShow(page);
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        /// <summary>
        /// Example: swiping to the third office sets CurrentOfficeIndex to 2 and marks page 2 as
        /// shown in the adapter.
        /// </summary>
        public void OnPageSelected(int position)
        {
            ViewModel.CurrentOfficeIndex = position;
            OnShowPage(position);
        }
    }
}
