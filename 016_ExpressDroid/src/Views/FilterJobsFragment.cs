/*
 * Filter screen whose seek bar edits the view model's slider value as an offset from
 * MinSliderValue, so the bar runs from 0 to the width of the min-to-max range.
 */
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.OS;
using Express.Droid.Fragments;
using Express.Droid.Fragments.Interfaces;
using Express.Droid.Presenters;
using Express.ViewModels.Search;

namespace Express.Droid.Views
{
  [Register("express.droid.views.FilterJobsFragment")]
  [ExpressTabBarMvxModal(false)]
  public class FilterJobsFragment : BaseFragment<FilterJobsViewModel>, SeekBar.IOnSeekBarChangeListener, IAnimatedFragment
  {
    private SeekBar _seekBar;

    protected override int FragmentId => Resource.Layout.fragment_filter_jobs;
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = base.OnCreateView(inflater, container, savedInstanceState);
      _seekBar = view.FindViewById<SeekBar>(Resource.Id.seekbarMaxDistance);
      // With a min of 5 and a max of 50, Max becomes 45; both values are truncated to int first.
      _seekBar.Max = (int)ViewModel.MaxSliderValue - (int)ViewModel.MinSliderValue;
      _seekBar.SetOnSeekBarChangeListener(this);
      return view;
    }

    public override void OnResume()
    {
      base.OnResume();
      if (_seekBar != null)
      {
        // Re-syncs the bar on each resume: a slider value of 20 with min 5 gives progress 15.
        _seekBar.Progress = (int)ViewModel.SliderValue - (int)ViewModel.MinSliderValue;
      }

    }

    public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
    {
      if (fromUser)
      {
        // Only user drags write back, so the OnResume assignment is not echoed into the view
        // model; progress 30 with min 5 stores 35.
        ViewModel.SliderValue = progress + (int)ViewModel.MinSliderValue;
      }
    }

    public void OnStartTrackingTouch(SeekBar seekBar)
    {

    }

    public void OnStopTrackingTouch(SeekBar seekBar)
    {

    }

    public FragmentAnimation Animation => FragmentAnimation.SlideFromBottom;
  }
}
