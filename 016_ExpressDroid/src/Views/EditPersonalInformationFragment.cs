/*
 * Edits personal information for EditPersonalInformationViewModel. OnCreateView keeps the root
 * view in _view, wires the scroll view and save button, sets the home phone input to the phone
 * class, and binds two fragment properties to the view model. Their setters carry side effects:
 * showing the list hides the keyboard, and a change to IsLivingInCanada switches the zip code
 * input type. A back press first closes an open list; otherwise it runs GoBackCommand.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Express.Droid.Callbacks;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;
using MvvmCross;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Express.Droid.Views
{
    [Register("express.droid.views.EditPersonalInformationFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class EditPersonalInformationFragment : FocusableFragment<EditPersonalInformationViewModel>
    {
        private View _saveButton;
        private InvalidatingScrollView _scrollView;

        private bool _isListVisible;
        /// <summary>
        /// The keyboard is hidden only when the list becomes visible. Setting the property to false
        /// just stores the value.
        /// </summary>
        public bool IsListVisibleX {
            get => _isListVisible;
            set
            {
                if(value)
                    MvxTabsViewPresenter.HideKeyboard();
                _isListVisible = value;
            }
        }

        private bool _isLivingInCanada;
        /// <summary>
        /// Each assignment, including the first value pushed when the binding is applied,
        /// re-applies the zip code input type.
        /// </summary>
        public bool IsLivingInCanada
        {
            get => _isLivingInCanada;
            set
            {
                _isLivingInCanada = value;
                SetZipCodeField(_isLivingInCanada);
            }
        }

        /// <summary>
        /// The root view is kept so that SetZipCodeField can search it after OnCreateView returns.
        /// </summary>
        private View _view;

        protected override int FragmentId => Resource.Layout.edit_personal_information_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // _view must be assigned before the binding set is applied, because applying the
            // binding may call the IsLivingInCanada setter, and that setter reads _view.
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            _saveButton = _view.FindViewById(Resource.Id.save);
            _scrollView = _view.FindViewById<InvalidatingScrollView>(Resource.Id.scrollView);
            _scrollView.TouchAction = () => FocusController.ClearFocusHideKeyboard();

            _saveButton.Click += SaveButtonOnClick;

            var phoneField = _view.FindViewById<FormFieldView>(Resource.Id.homePhoneHolder);
            // The input type is set only when the form field's EditText really is an EditText;
            // otherwise it stays as the layout defines it.
            if (phoneField.EditText is EditText editText)
                editText.InputType = InputTypes.ClassPhone;

            // IsListVisibleX is bound OneWay, so only view model changes reach the fragment.
            // IsLivingInCanada uses the binding's default mode.
            this.CreateBindingSet<EditPersonalInformationFragment, EditPersonalInformationViewModel>()
            .Bind(this)
            .For(n => n.IsListVisibleX)
            .To(vm => vm.IsListVisible)
            .OneWay()
            .Bind(this)
            .For(f => f.IsLivingInCanada)
            .To(vm => vm.IsLivingInCanada)
            .Apply();
            
            return _view;
        }

        public override List<View> GetFocusableViews(View view)
        {
            // Focus order runs from the name fields through the phones and address to the state
            // list, the country list and the zip code. The two lists are added directly, not
            // through an inner editText.
            return new List<View>()
            {
                view.FindViewById(Resource.Id.firstNameHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.lastNameHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.middleNameHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.preferredNameHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.homePhoneHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.cellphoneHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.addressHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.line2Holder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.cityHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.stateListHolder),
                view.FindViewById(Resource.Id.countryList),
                view.FindViewById(Resource.Id.zipCodeHolder).FindViewById(Resource.Id.editText)
            };
        }

        public override void InitializeClickableViews(View view, List<View> views)
        {
            // The state and country lists each get a position update on click and a focus-change
            // listener.
            AddUpdateCurrentPositionOnClick(Resource.Id.stateListHolder);
            AddFocusChangeListenerToClickableView(Resource.Id.stateListHolder);
            AddUpdateCurrentPositionOnClick(Resource.Id.countryList);
            AddFocusChangeListenerToClickableView(Resource.Id.countryList);
        }
                         
        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            _scrollView.RegisterMessenger();
            ViewModel.SaveCommand.Execute(this);
        }

        public override bool OnBack()
        {
            // For example, with the list open, the first back press only sets IsListVisible to
            // false and the second runs GoBackCommand. Both presses return true.
            if (ViewModel.IsListVisible)
                ViewModel.IsListVisible = false;
            else
                ViewModel.GoBackCommand.Execute(this);

            return true;
        }

        private void SetZipCodeField(bool isLivingInCanada)
        {
            var zipCodeFormField = _view.FindViewById<FormFieldView>(Resource.Id.zipCodeHolder);

            // If the zip code holder is not in the view, the input type is left unchanged.
            if (zipCodeFormField == null)
            {
                return;
            }

            var zipCodeEditText = zipCodeFormField.EditText;

            // The choice reads ViewModel.IsLivingInCanada: true gives ClassText, which allows
            // letters, and false gives ClassNumber, a digits-only keyboard.
            zipCodeEditText.InputType = ViewModel.IsLivingInCanada ? InputTypes.ClassText : InputTypes.ClassNumber;
        }
    }
}
