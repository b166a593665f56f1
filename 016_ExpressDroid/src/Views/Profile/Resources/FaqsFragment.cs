/*
 * Shows the FAQs inside the tab bar, using its layout.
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
    [Register("express.droid.views.FaqsFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class FaqsFragment : BaseFragment<FaqsViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_faqs;

        /// <summary>
        /// Returns the base view unchanged; all content comes from the layout and its bindings.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

    }
}
