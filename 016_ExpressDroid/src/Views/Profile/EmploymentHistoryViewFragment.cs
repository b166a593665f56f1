/*
 * Employment history screen in the tab bar; it only names its layout for BaseFragment and its view
 * model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;

namespace Express.Droid.Views.Profile
{
    [Register("express.droid.views.profile.EmploymentHistoryViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class EmploymentHistoryViewFragment : BaseFragment<EmploymentHistoryViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_employment_history;
    }
}
