/*
 * Fragment for the confirm-information form. When the save button is tapped, it asks the custom
 * scroll view to register with the messenger and then runs the view model's NextCommand. The click
 * is attached through a weak subscription, so the button's event does not hold a strong reference
 * to this fragment.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Java.Lang;
using MvvmCross.WeakSubscription;

namespace Express.Droid.Views
{
    [ExpressTourGetStartedMvxModal(false)]
    [ExpressTabBarMvxModal(false)]
    [Register("express.droid.views.ConfirmInformationView")]
    public class ConfirmInformationView : BaseFragment<ConfirmInformationViewModel>
    {
        private View _saveButton;
        private Droid.CustomControls.InvalidatingScrollView _scrollView;

        protected override int FragmentId => Resource.Layout.confirm_information;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _saveButton = view.FindViewById(Resource.Id.save_button);
            _scrollView = view.FindViewById<Droid.CustomControls.InvalidatingScrollView>(Resource.Id.confirmInformationView);

            _saveButton.WeakSubscribe(nameof(_saveButton.Click), SaveButtonOnClick);

            return view;
        }

        private void SaveButtonOnClick(object sender, System.EventArgs e)
        {
            // Registration comes before the command so it is already in place by the time the view
            // model acts on NextCommand.
            _scrollView.RegisterMessenger();
            // The fragment itself is passed as the command parameter.
            ViewModel.NextCommand.Execute(this);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
