/*
 * Activity contract: get the modal fragment, tell the top one to show or hide.
 */
using Express.Droid.Fragments;

namespace Express.Droid.Views.Interfaces
{
    public interface IModalFragmentSupportActivity
    {
        BaseFragment GetModalFragment();
        bool NotifyTopFragmentToShow();
        bool NotifyTopFragmentToHide();
    }
}
