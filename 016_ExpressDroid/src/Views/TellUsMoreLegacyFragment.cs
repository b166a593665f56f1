/*
 * Fragment for a shorter details form. OnCreateView sets up only the email, email confirmation and
 * phone fields, and otherwise follows the full form's pattern. IsListVisible is bound one way to
 * IsListVisibleX, which hides the keyboard when a list opens. A view outside the layout stays
 * hidden until OnDestroyView restores it. The save button registers the scroll view with the
 * messenger before running SaveCommand, and back handling closes an open list before going back.
 */
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Express.Droid.Adapters;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using FocusableFragment = Express.Droid.Fragments.FocusableFragment<Express.ViewModels.TellUsMoreLegacyViewModel>;
using MvvmCross.Binding.BindingContext;
using System;
using System.Collections.Generic;

namespace Express.Droid.Views
{
    [Register("express.droid.views.TellUsMoreLegacyFragment")]
    [ExpressTabBarMvxModal(isModal: false)]
    public class TellUsMoreLegacyFragment : FocusableFragment
    {
        View _saveButton;
        InvalidatingScrollView _scrollView;
        /// <summary>
        /// Backing field of IsListVisibleX. The one-way binding keeps it in step with the view
        /// model's IsListVisible.
        /// </summary>
        bool _isListVisible;
        View _hiddenView;

        /// <summary>
        /// Binding target. Setting it to true hides the keyboard first, and false is only stored.
        /// </summary>
        public bool IsListVisibleX
        {
            get
            {
                return this._isListVisible;
            }
            set
            {
                if (value)
                {
                    MvxTabsViewPresenter.HideKeyboard();
                }
                this._isListVisible = value;
            }
        }

        protected override int FragmentId => Resource.Layout.view_tell_us_more_legacy;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var inputEmailAddress = view.FindViewById<FormFieldView>(Resource.Id.inputEmailAddress);
            // Email input type, so the keyboard offers email-friendly keys.
            inputEmailAddress.EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            inputEmailAddress.EditText.Hint = this.ViewModel.EmailAddressLabelText;

            var inputEmailAddressConfirm = view.FindViewById<FormFieldView>(Resource.Id.inputEmailAddressConfirm);
            inputEmailAddressConfirm.EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            inputEmailAddressConfirm.EditText.Hint = this.ViewModel.ConfirmEmailAddressLabelText;
            inputEmailAddressConfirm.Header.Visibility = ViewStates.Gone;

            var inputPhoneNumber = view.FindViewById<FormFieldView>(Resource.Id.inputPhoneNumber);
            // Unlike the email fields, the phone field's input type keeps whatever the layout
            // gives it, and only its hint is set here.
            inputPhoneNumber.EditText.Hint = this.ViewModel.PhoneNumber;
            // Both the confirmation and phone fields hide their headers and show only their hints.
            inputPhoneNumber.Header.Visibility = ViewStates.Gone;

            var bindings = this.CreateBindingSet<TellUsMoreLegacyFragment, TellUsMoreLegacyViewModel>();
            // View model changes push into IsListVisibleX, but nothing flows back, so the fragment
            // never sets the view model through this path.
            bindings.Bind(this)
              .For(n => n.IsListVisibleX)
              .To(vm => vm.IsListVisible)
              .OneWay();

            // The binding set has no effect until Apply is called.
            bindings.Apply();

            // Fix for event system icon pulsating over setup view
            _hiddenView = container.RootView.FindViewById(Resource.Id.FrameLayoutSelected);
            _hiddenView.Visibility = ViewStates.Gone;
            _saveButton = view.FindViewById(Resource.Id.bSave);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.invalidating_scroll_view);
            // Touching the scroll area clears focus and hides the keyboard.
            _scrollView.TouchAction = () => { FocusController.ClearFocusHideKeyboard(); };

            _saveButton.Click += SaveButtonOnClick;

            return view;
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            // Registration runs on every save click, ahead of SaveCommand.
            _scrollView.RegisterMessenger();
            ViewModel.SaveCommand.Execute(this);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Restore visibility
            _hiddenView.Visibility = ViewStates.Visible;
            // The reference is cleared after restoring visibility, and the next OnCreateView looks
            // the view up again.
            _hiddenView = null;
        }

        public override List<View> GetFocusableViews(View view)
        {
            return new List<View>
            {
                view.FindViewById(Resource.Id.inputFirstName).FindViewById(Resource.Id.et_Input),
                view.FindViewById(Resource.Id.inputLastName).FindViewById(Resource.Id.et_Input),
                view.FindViewById(Resource.Id.inputEmailAddress).FindViewById(Resource.Id.et_Input),
                view.FindViewById(Resource.Id.inputEmailAddressConfirm).FindViewById(Resource.Id.et_Input),
                view.FindViewById(Resource.Id.inputPhoneNumber).FindViewById(Resource.Id.et_Input)
            };
        }

        public override bool OnBack()
        {
            // An open list is closed first, and only a back press with no list open runs the
            // go-back command.
            if (this.ViewModel.IsListVisible)
            {
                this.ViewModel.IsListVisible = false;
            }
            else
            {
                this.ViewModel.GoBackCommand.Execute(this);
            }

            // Both branches report the back press as handled.
            return true;
        }
    }
}
