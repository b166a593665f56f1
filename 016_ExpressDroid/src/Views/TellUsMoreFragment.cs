/*
 * Fragment for a details form with first name, last name, email with confirmation, and phone
 * number. OnCreateView sets each field's input type and hint from the view model. It binds the
 * view model's IsListVisible one way to IsListVisibleX, so the keyboard is hidden whenever a list
 * opens. It also hides a view outside the fragment's layout until OnDestroyView restores it, and
 * wires the save and scroll handling. A back press closes an open list first and otherwise runs
 * the view model's go-back command.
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
using FocusableFragment = Express.Droid.Fragments.FocusableFragment<Express.ViewModels.TellUsMoreViewModel>;
using MvvmCross.Binding.BindingContext;
using System;
using System.Collections.Generic;

namespace Express.Droid.Views
{
    [Register("express.droid.views.TellUsMoreFragment")]
    [ExpressTabBarMvxModal(isModal: false)]
    public class TellUsMoreFragment : FocusableFragment
    {
        View _saveButton;
        InvalidatingScrollView _scrollView;
        /// <summary>
        /// Backing field of IsListVisibleX. The binding keeps it in step with the view model's
        /// IsListVisible.
        /// </summary>
        bool _isListVisible;
        View _hiddenView;

        /// <summary>
        /// Binding target for the view model's IsListVisible. A true value hides the keyboard
        /// before it is stored, and a false value is only stored.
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

        protected override int FragmentId => Resource.Layout.view_tell_us_more;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var inputFirstName = view.FindViewById<FormFieldView>(Resource.Id.inputFirstName);
            // Plain text input that capitalises each word, used for the name fields.
            inputFirstName.EditText.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            inputFirstName.EditText.Hint = this.ViewModel.FirstNameLabelText;

            var inputLastName = view.FindViewById<FormFieldView>(Resource.Id.inputLastName);
            inputLastName.EditText.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            inputLastName.EditText.Hint = this.ViewModel.LastNameLabelText;

            var inputEmailAddress = view.FindViewById<FormFieldView>(Resource.Id.inputEmailAddress);
            inputEmailAddress.EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            inputEmailAddress.EditText.Hint = this.ViewModel.EmailAddressLabelText;

            var inputEmailAddressConfirm = view.FindViewById<FormFieldView>(Resource.Id.inputEmailAddressConfirm);
            inputEmailAddressConfirm.EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            inputEmailAddressConfirm.EditText.Hint = this.ViewModel.ConfirmEmailAddressLabelText;
            // The confirmation field shows no header, only its hint.
            inputEmailAddressConfirm.Header.Visibility = ViewStates.Gone;

            var inputPhoneNumber = view.FindViewById<FormFieldView>(Resource.Id.inputPhoneNumber);
            // The number input class requests a numeric keyboard for the phone field.
            inputPhoneNumber.EditText.InputType = InputTypes.ClassNumber | InputTypes.NumberVariationNormal;
            inputPhoneNumber.EditText.Hint = this.ViewModel.PhoneNumber;

            var bindings = this.CreateBindingSet<TellUsMoreFragment, TellUsMoreViewModel>();
            // The binding is one way: view model changes flow into IsListVisibleX, but setting
            // IsListVisibleX never writes back to the view model.
            bindings.Bind(this)
              .For(n => n.IsListVisibleX)
              .To(vm => vm.IsListVisible)
              .OneWay();

            // The binding takes effect only once Apply runs.
            bindings.Apply();

            // Fix for event system icon pulsating over setup view
            _hiddenView = container.RootView.FindViewById(Resource.Id.FrameLayoutSelected);
            _hiddenView.Visibility = ViewStates.Gone;
            _saveButton = view.FindViewById(Resource.Id.bSave);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.invalidating_scroll_view);
            _scrollView.TouchAction = () => { FocusController.ClearFocusHideKeyboard(); };

            _saveButton.Click += SaveButtonOnClick;

            return view;
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            // The scroll view is registered on every save click, before SaveCommand executes.
            _scrollView.RegisterMessenger();
            ViewModel.SaveCommand.Execute(this);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Restore visibility
            _hiddenView.Visibility = ViewStates.Visible;
            // The reference is cleared after its visibility is restored, and the next OnCreateView
            // looks the view up again.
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
            // The first back press closes an open list, and the change reaches IsListVisibleX
            // through the binding.
            if (this.ViewModel.IsListVisible)
            {
                this.ViewModel.IsListVisible = false;
            }
            else
            {
                this.ViewModel.GoBackCommand.Execute(this);
            }

            // Both branches return true, so the back press is reported as handled either way.
            return true;
        }
    }
}
