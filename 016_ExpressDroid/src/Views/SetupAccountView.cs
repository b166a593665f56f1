/*
 * Fragment for the account setup form. When its view is created it hides a view found in the
 * container's root view, and OnDestroyView makes that view visible again, so the stored reference
 * exists only between those two calls. It also wires the save button and the scroll view. Saving
 * registers the scroll view with the messenger and then runs the view model's OK command with the
 * fragment as its parameter. The two username inputs are the focusable views, and hiding the
 * fragment also hides the soft keyboard.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels.Profile;
using MvvmCross;
using System;
using System.Collections.Generic;
using MvvmCross.Plugin.Messenger;
using FocusableFragment = Express.Droid.Fragments.FocusableFragment<Express.ViewModels.Profile.SetupAccountViewModel>;


namespace Express.Droid.Views
{
    [Register("express.droid.views.SetupAccountView")]
    [ExpressTabBarMvxModal(isModal: false)]
    public class SetupAccountView : FocusableFragment
    {
        View _saveButton;
        InvalidatingScrollView _scrollView;
        /// <summary>
        /// This view comes from outside the fragment's own layout. It stays hidden while this
        /// fragment's view exists and is shown again in OnDestroyView.
        /// </summary>
        View _hiddenView;

        protected override int FragmentId => Resource.Layout.view_setup_account;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            // Fix for event system icon pulsating over setup view
            _hiddenView = container.RootView.FindViewById(Resource.Id.FrameLayoutSelected);
            _hiddenView.Visibility = ViewStates.Gone;
            _saveButton = view.FindViewById(Resource.Id.bSave);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.invalidating_scroll_view);
            // Touching the scroll area clears input focus and hides the soft keyboard.
            _scrollView.TouchAction = () => { FocusController.ClearFocusHideKeyboard(); };

            _saveButton.Click += SaveButtonOnClick;

            return view;
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            // This runs on every save click, before the OK command executes.
            _scrollView.RegisterMessenger();
            ViewModel.OkCommand.Execute(this);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Restore visibility
            _hiddenView.Visibility = ViewStates.Visible;
            _hiddenView = null;
        }

        public override List<View> GetFocusableViews(View view)
        {
            return new List<View>
            {
                view.FindViewById(Resource.Id.inputUsername).FindViewById(Resource.Id.et_Input),
                view.FindViewById(Resource.Id.inputConfirmUsername).FindViewById(Resource.Id.et_Input),
            };
        }

        public override void OnHide()
        {
            base.OnHide();

            MvxTabsViewPresenter.HideKeyboard();
        }
    }
}
