/*
 * Contact-us screen in the tab bar that only names its layout for BaseFragment and its view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile.Resources;

namespace Express.Droid.Views.Profile.Resources
{
    [Register("express.droid.views.ContactUsFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class ContactUsFragment : BaseFragment<ContactUsViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_contact_us;
    }
}
