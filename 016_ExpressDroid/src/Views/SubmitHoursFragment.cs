/*
 * Shows the submit-hours layout in the tab bar. The base fragment handles inflation and binding
 * from the layout id given here.
 */
using Android.Runtime;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.MyJobs;

namespace Express.Droid.Views
{
    [Register("express.droid.views.SubmitHoursFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class SubmitHoursFragment : BaseFragment<SubmitHoursViewModel>
    {
        protected override int FragmentId => Resource.Layout.submit_hours_view;
    }
}
