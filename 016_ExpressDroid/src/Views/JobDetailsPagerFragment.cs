/*
 * Pages through job details with a ViewPager whose adapter is built from the view model.
 * CurrentJobIndex sets the starting page and is updated on every swipe, each selected page is
 * marked as previously viewed, and both showing the fragment and selecting a page record the same
 * tracked screen.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Express.Droid.Adapters;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels.Search;
using System.Threading.Tasks;

namespace Express.Droid.Views
{
  [Register("express.droid.views.JobDetailsPagerFragment")]
  [ExpressTabBarMvxModal(showWhenShowingBottomNavigation: true)]
  internal class JobDetailsPagerFragment : BaseFragment<JobDetailsPagerViewModel>, ViewPager.IOnPageChangeListener
  {
    /// <summary>
    /// Passed to the adapter and used as OffscreenPageLimit, which keeps that many pages retained
    /// on each side of the current one.
    /// </summary>
    private const int NumberOfOffScreenViews = 5;
    private ViewPager _viewPager;
    private View _view;

    protected override int FragmentId => Resource.Layout.fragment_job_details_pager;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      _view = base.OnCreateView(inflater, container, savedInstanceState);
      var adapter = new JobDetailsPagerAdapter(ViewModel, Context, NumberOfOffScreenViews);

      var viewPager = _view.FindViewById<ViewPager>(Resource.Id.viewPager);
      if (viewPager == null)
      {
        Logger.Error("Failed to find job details view pager");
      }
      else
      {
        _viewPager = viewPager;
        _viewPager.Adapter = adapter;
        _viewPager.OffscreenPageLimit = NumberOfOffScreenViews;
        _viewPager.AddOnPageChangeListener(this);
        // The listener is attached first, so moving to a nonzero index is reported through
        // OnPageSelected.
        _viewPager.CurrentItem = ViewModel.CurrentJobIndex;
      }

      OnShow();
      if (ViewModel.CurrentJobIndex == 0)
      {
        // Index 0 is the pager's first item, so no page change is reported for it and it is marked
        // viewed here instead.
        ViewModel.SetViewPreviouslyViewedState(0);
      }

      return _view;
    }

    public override async Task OnShow()
    {
      await base.OnShow();
      (_viewPager?.Adapter as JobDetailsPagerAdapter)?.Activate(ViewModel.CurrentJobIndex);

      Tracker.TrackScreen("Bindable Job Details");
    }

    public void OnPageScrollStateChanged(int state)
    {
    }

    public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
    {
    }

    public void OnPageSelected(int position)
    {
      ViewModel.CurrentJobIndex = position;
      ViewModel.SetViewPreviouslyViewedState(position);

      Tracker.TrackScreen("Bindable Job Details");
    }
  }
}
