/*
 * Hosts the add-availability form inside the tab bar and passes user actions on to
 * AddAvailabilityViewModel. OnCreateView lets the base class inflate the layout, then wires the
 * scroll view and save button and binds the availability list in both directions. Tapping save
 * calls RegisterMessenger on the scroll view and then runs EditCommand. GetFocusableViews and
 * InitializeClickableViews give the base FocusableFragment the fields it moves focus through, and
 * the name field is set up as a clickable view rather than a plain text field.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;
using System;
using System.Collections.Generic;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Express.Droid.Views
{
    [Register("express.droid.views.AddAvailabilityViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class AddAvailabilityViewFragment : FocusableFragment<AddAvailabilityViewModel>
    {
        protected override int FragmentId => Resource.Layout.add_availability_view;

        private View _saveButton;

        private InvalidatingScrollView _scrollView;
        
        private bool _showDatePicker;

        /// <summary>
        /// Every assignment, true or false, stores the value and also hides the keyboard through
        /// the presenter.
        /// </summary>
        public bool ShowDatePicker
        {
            get { return _showDatePicker; }
            set
            {
                _showDatePicker = value;
                MvxTabsViewPresenter.HideKeyboard();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var availabilityList = view.FindViewById<MvxRecyclerView>(Resource.Id.availabilityList);
            var availabilityTimePicker = view.FindViewById<MvxTimePicker>(Resource.Id.timePicker);

            _saveButton = view.FindViewById(Resource.Id.saveButton);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.scrollView);
            // A touch anywhere on the scroll view clears focus from the current field and hides
            // the keyboard.
            _scrollView.TouchAction = () => FocusController.ClearFocusHideKeyboard();

            _saveButton.Click += SaveButtonOnClick;

            // Both bindings target the same list: tapping a row runs
            // SelectAvailabilityValueCommand, and the list's Selected property follows
            // ReferralSource.
            this.CreateBindingSet<AddAvailabilityViewFragment, AddAvailabilityViewModel>()
                    .Bind(availabilityList)
                    .For(lv => lv.ItemClick)
                    .To(vm => vm.SelectAvailabilityValueCommand)
                    .Bind(availabilityList)
                    .For(lv => lv.Selected)
                    .To(vm => vm.ReferralSource)
                    .Apply();

            return view;
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            // The messenger is registered before the command runs, and each tap calls it again.
            _scrollView.RegisterMessenger();
            ViewModel.EditCommand.Execute(this);
        }

        public override List<View> GetFocusableViews(View view)
        {
            // Fields are listed in form order. Most are found through their holder's inner
            // editText child, while yourNameField is used directly. A missing holder would throw a
            // NullReferenceException on the chained FindViewById.
            return new List<View>()
            {
                view.FindViewById(Resource.Id.daysOfWeekFieldHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.hoursFieldHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.confirmationWillAttendHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.startDateFieldHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.yourNameField),
                view.FindViewById(Resource.Id.additionalInformationFieldHolder).FindViewById(Resource.Id.editText)
            };
        }

        public override void InitializeClickableViews(View view, List<View> views)
        {
            // Only the name field is set up here; the view and views parameters are not used.
            AddUpdateCurrentPositionOnClick(Resource.Id.yourNameField);
            AddFocusChangeListenerToClickableView(Resource.Id.yourNameField);
        }
    }
}
