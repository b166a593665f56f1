/*
 * Work attire screen in the tab bar. OnCreateView only delegates to BaseFragment, so the view is
 * built entirely by the base class from the named layout.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [Register("express.droid.views.WorkAttireViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class WorkAttireViewFragment : BaseFragment<WorkAttireViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_work_attire;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
