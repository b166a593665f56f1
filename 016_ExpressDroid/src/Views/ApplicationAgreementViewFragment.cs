/*
 * Shows the application agreement layout in the tab bar. The base fragment does all inflation and
 * binding, so only the layout id is supplied here.
 */
using Android.Runtime;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;

namespace Express.Droid.Views
{
    [Register("express.droid.views.ApplicationAgreementViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class ApplicationAgreementViewFragment : BaseFragment<ApplicationAgreementViewModel>
    {
        protected override int FragmentId => Resource.Layout.application_agreement_view;
    }
}
