/*
 * Fragment that inflates the calendartable_view layout for CalendarTableViewModel and is marked as
 * a tab-bar modal with argument true; everything else is inherited.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels.MyJobs;

namespace Express.Droid.Views
{
	[Register("express.droid.views.CalendarTableView")]
	[ExpressTabBarMvxModal(true)]
	public class CalendarTableView : BaseFragment<CalendarTableViewModel>
	{
        protected override int FragmentId => Resource.Layout.calendartable_view;

    }
}
