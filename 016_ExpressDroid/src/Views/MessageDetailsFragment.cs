/*
 * Message details fragment hosted by the tab bar view model, whose only customisation is inflating
 * fragment_message_details through BaseFragment.
 */
using Android.Runtime;


using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.Messages;
using MvvmCross.Plugin.Messenger;
using MvvmCross;

namespace Express.Droid.Views
{
  [Register("express.droid.views.MessagesDetailsFragment")]
  [ExpressMvxFragment(typeof(TabBarViewModel))]
  public class MessageDetailsFragment : BaseFragment<MessageDetailsViewModel>
  {

    protected override int FragmentId => Resource.Layout.fragment_message_details;
  }
}
