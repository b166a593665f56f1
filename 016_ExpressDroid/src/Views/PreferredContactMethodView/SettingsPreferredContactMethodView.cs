/*
 * Fragment for the preferred contact method settings. Its layout supplies the content, and back is
 * turned into the view model's Done command.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.PreferredContactMethod;

namespace Express.Droid.Views.PreferredContactMethodView
{
    [Register("express.droid.views.SettingsPreferredContactMethodView")]
    [ExpressTabBarMvxModal(false)]
    public class SettingsPreferredContactMethodView : BaseFragment<SettingsPreferredContactMethodViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_preferred_contact_method_settings;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override bool OnBack()
        {
            ViewModel.DoneCommand.Execute(null);
            // Returning true tells the hosting activity that back was handled, so its default back
            // navigation does not also run.
            return true;
        }
    }
}
