/*
 * Extends the focusable form with a month-year picker whose view model is loaded into the screen's
 * view model when the view is created. The picker closes whenever the user leaves it. Done,
 * previous and next on the focus bar close it and keep the chosen date. Tapping one of the
 * subclass's date fields, losing focus from one of them, or touching the scroll view closes it and
 * discards the choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Express.Droid.CustomControls;
using Express.Extensions;
using Express.Interfaces;
using Express.ViewModels;
using Express.ViewModels.Profile;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;

namespace Express.Droid.Fragments
{
    public abstract class FocusableFragmentWithDatePicker<TViewModel> : FocusableFragment<TViewModel> where TViewModel : BaseViewModel, IDatePickerCommonFunction
    {
        private IList<View> _editTextsList;

        protected abstract IList<View> GetListOfDatePickersEditTexts(View view);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            ViewModel.MonthYearPickerViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel<MonthYearDatePickerViewModel>();
            // Weak subscriptions, so the controller's events do not keep this fragment alive.
            FocusController.WeakSubscribe(nameof(FocusControllerView.DoneButtonClicked), SaveDatePickerValue);
            FocusController.WeakSubscribe(nameof(FocusControllerView.PrevButtonClicked), SaveDatePickerValue);
            FocusController.WeakSubscribe(nameof(FocusControllerView.NextButtonClicked), SaveDatePickerValue);
            // A strong subscription, undone in OnDestroyView.
            FocusController.EditTextButtonsStateUpdated += EditTextButtonsStateUpdated;

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            // Fetched in OnStart, after the base class has filled in the focusable views.
            _editTextsList = GetListOfDatePickersEditTexts(ThisView);
            AddSubcriptionToEditTexts(_editTextsList);
        }

        private void AddSubcriptionToEditTexts(IEnumerable<View> editTextsList)
        {
            foreach (var editText in editTextsList)
            {
                editText.WeakSubscribe(nameof(View.Click), HidePickerWitoutSavingValue);
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            FocusController.EditTextButtonsStateUpdated -= EditTextButtonsStateUpdated;
        }

        protected void EditTextButtonsStateUpdated(object sender, UserGlobalFocusChangeEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Cancels the picker when focus leaves one of the date fields; focus changes elsewhere
            // leave it open.
            if (_editTextsList.Any(view => e.FocusChange.OldFocus == view))
            {
                ClosePicker(false);
            }
        }

        private void SaveDatePickerValue(object sender, EventArgs e)
        {
            ClosePicker(true);
        }

        protected void ClosePicker(bool savePickerDate)
        {
            // Does nothing unless the picker is open, so it can be called on every button press or
            // tap.
            if (ViewModel?.IsDatePickerVisible != true)
            {
                return;
            }

            if (savePickerDate)
            {
                // Done saves the picked value through the picker's view model; Cancel drops it.
                ViewModel?.MonthYearPickerViewModel?.DoneCommand?.Execute();
                return;
            }

            ViewModel?.MonthYearPickerViewModel?.CancelCommand?.Execute();
        }

        protected void ScrollViewTouchAction()
        {
            FocusController.ClearFocusHideKeyboard();
            ClosePicker(false);
        }

        protected void HidePickerWitoutSavingValue(object sender, EventArgs e)
        {
            ClosePicker(false);
        }
    }
}
