/*
 * Interview details fragment hosted by the tab bar view model, inflating
 * fragment_interview_details and leaving view creation entirely to BaseFragment.
 */
using Android.OS;
using Android.Runtime;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;


using Android.Views;
using Express.Messages;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.Interfaces.Dialog;
using Express.Droid.CustomControls;
using Express.Resources;

using MvvmCross;
using Express.Services.Dialog.Parameters;

namespace Express.Droid.Views
{
  [Register("express.droid.views.InterviewDetailsFragment")]
  [ExpressMvxFragment(typeof(TabBarViewModel))]
  public class InterviewDetailsFragment : BaseFragment<InterviewDetailsViewModel>
  {
    protected override int FragmentId => Resource.Layout.fragment_interview_details;

    /// <summary>
    /// Adds nothing to the base behaviour; the result is whatever BaseFragment inflates for
    /// FragmentId.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      return base.OnCreateView(inflater, container, savedInstanceState);
    }
  }
}
