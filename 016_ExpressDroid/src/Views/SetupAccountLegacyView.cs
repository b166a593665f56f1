/*
 * Shows the legacy account setup form as a tab-bar modal with three ID fields. While the form is
 * shown, it hides the syncContainerFragment view found in the host's root view, and it makes that
 * view visible again in OnDestroyView. OK calls RegisterMessenger on the scroll view and then runs
 * OkCommand. OnHide also hides the keyboard.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels.Profile;

namespace Express.Droid.Views
{
    [Register("express.droid.views.SetupAccountLegacyView")]
    [ExpressTabBarMvxModal(false)]
    public class SetupAccountLegacyView : FocusableFragment<SetupAccountLegacyViewModel>
    {
        protected override int FragmentId => Resource.Layout.setup_account_legacy_view;

        private View _saveButton;

        private InvalidatingScrollView _scrollView;
        private View _hiddenView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The search runs from container.RootView, so it reaches a view outside this
            // fragment's own layout. This requires a non-null container.
            _hiddenView = container.RootView.FindViewById(Resource.Id.syncContainerFragment);
            _hiddenView.Visibility = ViewStates.Gone;

            _saveButton = view.FindViewById(Resource.Id.btnOk);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.scrollView);
            _scrollView.TouchAction = () => FocusController.ClearFocusHideKeyboard();

            _saveButton.Click += SaveButtonOnClick;

            return view;
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            _scrollView.RegisterMessenger();
            ViewModel.OkCommand.Execute(this);
        }

        public override void OnDestroyView()
        {
            // The hidden view is made visible again after the base teardown. The field is then
            // cleared so this fragment no longer holds a reference to it.
            base.OnDestroyView();

            _hiddenView.Visibility = ViewStates.Visible;
            _hiddenView = null;
        }

        public override List<View> GetFocusableViews(View view)
        {
            // Focus moves through the sync, applicant and recruiter ID fields in that order.
            return new List<View>()
            {
                view.FindViewById(Resource.Id.syncIdHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.applicantIdHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.recruiterIdHolder).FindViewById(Resource.Id.editText)
            };
        }

        public override void OnHide()
        {
            // The base OnHide runs first, and then the keyboard is hidden.
            base.OnHide();
            MvxTabsViewPresenter.HideKeyboard();
        }
    }
}
