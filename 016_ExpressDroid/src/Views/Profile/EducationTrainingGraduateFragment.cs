/*
 * Training program form in the tab bar with three date inputs, fields 6, 2 and 1, whose icons
 * focus the matching field and hide the keyboard. On creation it gives the view model a newly
 * loaded month-year picker view model. It also listens for IsListVisible so the keyboard is hidden
 * when the list opens. Back closes that list if it is showing and otherwise runs CloseCommand.
 * Save registers the scroll view's messenger and runs AddTrainingEducationCommand.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.Extensions;
using Express.ViewModels;
using Express.ViewModels.Profile;
using Express.ViewModels.Profile.Education;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;
using System.Collections.Generic;
using System.ComponentModel;
using Express.Droid.CustomControls;

namespace Express.Droid.Views.Profile
{
    [Register("express.droid.views.profile.EducationTrainingGraduateFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class EducationTrainingGraduateFragment : FocusableFragmentWithDatePicker<EducationTrainingGraduateViewModel>
    {
        private View _saveButton;
        private InvalidatingScrollView _scrollView;
        /// <summary>
        /// Held in a field so the weak property-changed subscription stays referenced for as long
        /// as the fragment lives.
        /// </summary>
        private MvxNotifyPropertyChangedEventSubscription _viewModelSubscription;

        protected override int FragmentId => Resource.Layout.fragment_education_training_graduate;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var viewModelLoader = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();
            // Runs on every OnCreateView, so a recreated view gets a new picker view model that
            // replaces the previous one.
            ViewModel.MonthYearPickerViewModel = viewModelLoader.LoadViewModel<MonthYearDatePickerViewModel>();

            _viewModelSubscription = (ViewModel as INotifyPropertyChanged)?.WeakSubscribe(ViewModelPropertyChanged);

            InitFocusForDatePickers(view);

            _saveButton = view.FindViewById(Resource.Id.saveTrainingProgramButton);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.trainingProgramScrollView);
            // The lambda reads FocusController when the touch happens, not when the action is
            // assigned.
            _scrollView.TouchAction = () => FocusController.ClearFocusHideKeyboard();
            _saveButton.Click += SaveButtonOnClick;
            return view;
        }

        protected override IList<View> GetListOfDatePickersEditTexts(View view)
        {
            // The same three fields that InitFocusForDatePickers focuses: start (6), end (2) and
            // completion (1).
            return
                new List<View>
                {
                    view.FindViewById(Resource.Id.viewFormField6).FindViewById(Resource.Id.edit_text),
                    view.FindViewById(Resource.Id.viewFormField2).FindViewById(Resource.Id.edit_text),
                    view.FindViewById(Resource.Id.viewFormField1).FindViewById(Resource.Id.edit_text)
                };
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            _scrollView.RegisterMessenger();
            ViewModel.AddTrainingEducationCommand.Execute(this);
        }

        public override List<View> GetFocusableViews(View view)
        {
            // Mixes edit texts with the two date picker views, 6 and 2, which
            // InitializeClickableViews also wires.
            return new List<View>
                   {
                       view.FindViewById(Resource.Id.viewFormField3).FindViewById(Resource.Id.edit_text),
                       view.FindViewById(Resource.Id.viewFormField6).FindViewById(Resource.Id.edit_text),
                       view.FindViewById(Resource.Id.viewFormField2).FindViewById(Resource.Id.edit_text),
                       view.FindViewById(Resource.Id.viewFormDatePicker6),
                       view.FindViewById(Resource.Id.viewFormDatePicker2),
                       view.FindViewById(Resource.Id.viewFormField1).FindViewById(Resource.Id.edit_text),
                   };
        }

        public override void InitializeClickableViews(View view, List<View> views)
        {
            // Each of the date picker views 6 and 2 gets both a position update on click and a
            // focus change listener, looked up by id.
            AddUpdateCurrentPositionOnClick(Resource.Id.viewFormDatePicker6);
            AddFocusChangeListenerToClickableView(Resource.Id.viewFormDatePicker6);
            AddUpdateCurrentPositionOnClick(Resource.Id.viewFormDatePicker2);
            AddFocusChangeListenerToClickableView(Resource.Id.viewFormDatePicker2);
        }

        /// <summary>
        /// Static, so each handler captures only its own field from this view. The hard casts throw
        /// if an id maps to a different view type. Handlers are added with +=, once for each
        /// created view.
        /// </summary>
        private static void InitFocusForDatePickers(View view)
        {
            var startingJobField = (FormFieldView)view.FindViewById(Resource.Id.viewFormField6);
            var jobFieldIcon = (Button)view.FindViewById(Resource.Id.startingJobDateIcon);
            jobFieldIcon.Click += (sender, e) =>
            {
                startingJobField.EditTextField.RequestFocus();
                MvxTabsViewPresenter.HideKeyboard();
            };

            var endingJobField = (FormFieldView)view.FindViewById(Resource.Id.viewFormField2);
            var endingJobIcon = (Button)view.FindViewById(Resource.Id.endingJobDateIcon);
            endingJobIcon.Click += (sender, e) =>
            {
                endingJobField.EditTextField.RequestFocus();
                MvxTabsViewPresenter.HideKeyboard();
            };

            var completionJobField = (FormFieldView)view.FindViewById(Resource.Id.viewFormField1);
            var completionIcon = (Button)view.FindViewById(Resource.Id.datePickerButton);
            completionIcon.Click += (sender, e) =>
            {
                completionJobField.EditTextField.RequestFocus();
                MvxTabsViewPresenter.HideKeyboard();
            };
        }

        public override bool OnBack()
        {
            // Example: with the list open, the first back only hides it and a second back closes
            // the screen. Both return true, so the activity never handles back itself.
            if (ViewModel.IsListVisible)
            {
                ViewModel.IsListVisible = false;
            }
            else
            {
                ViewModel.CloseCommand.Execute(this);
            }

            return true;
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the change to true matters here; hiding the list triggers nothing.
            if (e.PropertyName == nameof(BaseViewModel.IsListVisible) && ViewModel.IsListVisible)
            {
                //Ensure that when point of origin list appear focus will moved from keyboard.
                MvxTabsViewPresenter.HideKeyboard();
            }
        }
    }
}
