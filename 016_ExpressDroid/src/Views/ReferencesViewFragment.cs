/*
 * Shows the references layout in the tab bar. The base fragment handles inflation and binding, and
 * this class supplies only the layout id.
 */
using Android.Runtime;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;

namespace Express.Droid.Views
{
    [Register("express.droid.views.ReferencesViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class ReferencesViewFragment : BaseFragment<ReferencesViewModel>
    {
        protected override int FragmentId => Resource.Layout.references_view;
    }
}
