/*
 * Fragment for the time-entry instructions screen, attributed with TabBarViewModel. It supplies
 * only its layout id and lets the base class inflate and bind it.
 */
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [Register("express.droid.views.TimeEntryInstructionsViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class TimeEntryInstructionsViewFragment : BaseFragment<TimeEntryInstructionsViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_time_entry_instructions;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Adds nothing to the base class inflation.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
