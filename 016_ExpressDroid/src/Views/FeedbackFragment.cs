/*
 * Feedback screen fragment shown inside the tab bar. It inflates feedback_fragment for
 * FeedbackViewModel.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [Register("express.droid.views.FeedbackFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class FeedbackFragment : BaseFragment<FeedbackViewModel>
    {

        /// <summary>
        /// Only passes the call through, so view creation behaves exactly as in BaseFragment.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.feedback_fragment;
    }
}
