/*
 * Form for adding a past job inside the tab bar. Fields 6 and 2 are the start and end date inputs.
 * They are reported to the base class as date picker edit texts and also appear in the focusable
 * list. Their calendar icons move focus to them and hide the keyboard. Save registers the scroll
 * view's messenger and runs SaveCommand; back runs CloseCommand and is always reported as handled.
 */
using Android.Gms.Maps;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;
using MvvmCross.WeakSubscription;
using System;
using System.Collections.Generic;
using Express.Droid.CustomControls;

namespace Express.Droid.Views.Profile
{
    [Register("express.droid.views.profile.AddPastJobViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class AddPastJobViewFragment : FocusableFragmentWithDatePicker<AddPastJobViewModel>
    {
        private View _saveButton;
        private InvalidatingScrollView _scrollView;
        /// <summary>
        /// Kept so the icon click handlers can still focus the date inputs after OnCreateView has
        /// returned.
        /// </summary>
        private FormFieldView _startingJobField;
        private FormFieldView _endingJobField;

        protected override int FragmentId => Resource.Layout.fragment_add_past_job;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            _startingJobField = (FormFieldView) view.FindViewById(Resource.Id.viewFormField6);
            _endingJobField = (FormFieldView) view.FindViewById(Resource.Id.viewFormField2);

            var startingJobIcon = (Button) view.FindViewById(Resource.Id.startingJobDateIcon);
            // Looked up with "as" and subscribed through "?.", so a missing or non-Button end icon
            // is skipped. The start icon uses a hard cast and must be a Button.
            var endingJobIcon = view.FindViewById(Resource.Id.endingJobDateIcon) as Button;

            startingJobIcon.WeakSubscribe(nameof(Button.Click), StartingJobButton_Click);
            endingJobIcon?.WeakSubscribe(nameof(Button.Click), EndingJobButton_Click);

            _saveButton = view.FindViewById(Resource.Id.saveNewPastJobButton);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.pastJobFormScrollView);
            _scrollView.TouchAction = ScrollViewTouchAction;
            _saveButton.Click += SaveButtonOnClick;

            return view;
        }

        protected override IList<View> GetListOfDatePickersEditTexts(View view)
        {
            // Each entry is the inner edit_text of a form field. A missing form field id throws
            // NullReferenceException on the chained lookup.
            return
            new List<View>
            {
                view.FindViewById(Resource.Id.viewFormField6).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField2).FindViewById(Resource.Id.edit_text)
            };
        }

        private void StartingJobButton_Click(object sender, EventArgs e)
        {
            // Focus is requested before the keyboard is hidden. The null-conditionals make the
            // click do nothing if the field or its edit text is absent.
            _startingJobField?.EditTextField?.RequestFocus();
            MvxTabsViewPresenter.HideKeyboard();
        }

        private void EndingJobButton_Click(object sender, EventArgs e)
        {
            _endingJobField?.EditTextField?.RequestFocus();
            MvxTabsViewPresenter.HideKeyboard();
        }

        public override List<View> GetFocusableViews(View view)
        {
            // Sixteen edit texts, listed in the order 7, 3, 1, 4, 9, 6, 2, 10, 5, 11, 8, then 12
            // to 16, not in numeric id order. The base class receives them in this sequence.
            return new List<View>
            {
                view.FindViewById(Resource.Id.viewFormField7).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField3).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField1).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField4).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField9).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField6).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField2).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField10).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField5).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField11).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField8).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField12).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField13).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField14).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField15).FindViewById(Resource.Id.edit_text),
                view.FindViewById(Resource.Id.viewFormField16).FindViewById(Resource.Id.edit_text),

            };
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            // The messenger is registered before SaveCommand executes, and the fragment itself is
            // passed as the command parameter.
            _scrollView.RegisterMessenger();
            ViewModel.SaveCommand.Execute(this);
        }

        public override bool OnBack()
        {
            // Back always closes through the view model and returns true, so the activity does not
            // also apply its default back.
            ViewModel.CloseCommand.Execute(this);
            return true;
        }
    }
}
