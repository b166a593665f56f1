/*
 * Fragment that shows the bottom_actions_view layout for BottomActionsViewModel, with all
 * behaviour inherited from BaseFragment.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;

namespace Express.Droid.Views
{
	[Register("express.droid.views.BottomActionsView")]
	public class BottomActionsView : BaseFragment<BottomActionsViewModel>
	{
		protected override int FragmentId => Resource.Layout.bottom_actions_view;
	}
}
