/*
 * Availability status screen in the tab bar; the fragment only names its layout and leaves
 * behaviour to BaseFragment and its view model.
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
    [Register("express.droid.views.AvailabilityStatusFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class AvailabilityStatusFragment : BaseFragment<AvailabilityStatusViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_availability_status;
    }
}
