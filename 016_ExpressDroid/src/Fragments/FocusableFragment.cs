/*
 * Fragment base for forms with a focus bar. OnStart gives the controller the subclass's focusable
 * views in order. While the fragment is resumed, layout and focus events of the root view update
 * the keyboard state and the controller's buttons. Keyboard visibility is inferred by comparing
 * the root's current height with the height first recorded at the present width.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using Express.Droid.CustomControls;
using Express.Interfaces;
using Express.ViewModels;
using Express.Droid.Presenters;
using System;
using System.Collections.Generic;

namespace Express.Droid.Fragments
{
    /// <summary>
    /// Form screen base that tracks keyboard visibility from height changes and drives a focus
    /// controller for moving between fields. ThisView is the inflated screen and FocusController
    /// its focusControllerView; both are set when the view is created, before OnStart.
    /// </summary>
    public abstract class FocusableFragment<TViewModel> : BaseFragment<TViewModel> where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Height recorded on the first layout at the current width and taken as the height with
        /// the keyboard hidden; -1 until measured.
        /// </summary>
        private int _fullViewHeight = -1;

        /// <summary>
        /// Width at which _fullViewHeight was recorded. A width change, such as a rotation, means
        /// the height must be measured again.
        /// </summary>
        private int _fullViewWidth = -1;

        protected FocusControllerView FocusController;

        protected View ThisView;

        private EventHandler<ViewTreeObserver.GlobalFocusChangeEventArgs> _focusChangeListener;

        public abstract List<View> GetFocusableViews(View view);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ThisView = base.OnCreateView(inflater, container, savedInstanceState);
            FocusController = ThisView.FindViewById<FocusControllerView>(Resource.Id.focusControllerView);
            return ThisView;
        }

        public override void OnStart()
        {
            base.OnStart();
            FocusController.Views = GetFocusableViews(ThisView);
            InitializeClickableViews(ThisView, FocusController.Views);
        }

        public override void OnResume()
        {
            // Unsubscribing first keeps the handlers from being attached twice if resume runs
            // without a matching pause.
            ThisView.ViewTreeObserver.GlobalLayout -= OnViewTreeObserverOnGlobalLayout;
            ThisView.ViewTreeObserver.GlobalFocusChange -= ViewTreeObserverOnGlobalFocusChange;

            base.OnResume();

            ThisView.ViewTreeObserver.GlobalLayout += OnViewTreeObserverOnGlobalLayout;
            ThisView.ViewTreeObserver.GlobalFocusChange += ViewTreeObserverOnGlobalFocusChange;
        }

        public override void OnPause()
        {
            ThisView.ViewTreeObserver.GlobalLayout -= OnViewTreeObserverOnGlobalLayout;
            ThisView.ViewTreeObserver.GlobalFocusChange -= ViewTreeObserverOnGlobalFocusChange;
            base.OnPause();
        }

        private void OnViewTreeObserverOnGlobalLayout(object sender, EventArgs args)
        {
            // The baseline is reset only on the first layout or after a width change, so later
            // shrinking from the keyboard is measured against it.
            if (_fullViewHeight < 0 || _fullViewWidth != ThisView.Width)
            {
                _fullViewHeight = ThisView.Height;
                _fullViewWidth = ThisView.Width;
            }

            var heightDelta = _fullViewHeight - ThisView.Height;
            // Example: a baseline of 1800 px shrinking to 1100 px gives a delta of 700, which is
            // over 100, so the keyboard counts as shown; a shrink of 100 px or less does not.
            var isKeyboardShown = heightDelta > 100;

            // The input bar also stays visible while a list is open, or while a date picker is
            // open for view models that implement IDatePickerCommonFunction.
            ViewModel.IsInputControllerVisible = isKeyboardShown || ViewModel.IsListVisible || (ViewModel is IDatePickerCommonFunction datePickerViewModel && datePickerViewModel.IsDatePickerVisible);
            FocusController.IsKeyboardShown = isKeyboardShown;
        }

        private void UpdateCurrentPosition(int position)
        {
            FocusController.UpdateCurrentPosition(position);
        }

        protected void AddUpdateCurrentPositionOnClick(int id)
        {
            var clickableView = ThisView.FindViewById(id);
            // Tapping moves the controller to the view's index in the focus order and gives the
            // view focus; IndexOf gives -1 when the view is not in FocusController.Views.
            clickableView.Click += (a, b) =>
                {
                    UpdateCurrentPosition(FocusController.Views.IndexOf(clickableView));
                    clickableView.RequestFocus();
                };
        }

        protected void AddFocusChangeListenerToClickableView(int id)
        {
            var clickableView = ThisView.FindViewById(id);
            // Any gain of focus fires the view's click handlers, so moving focus to it acts like
            // tapping it.
            clickableView.FocusChange += (sender, args) =>
             {
                 if (args.HasFocus)
                 {
                     clickableView.PerformClick();
                 }
             };
        }

        private void ViewTreeObserverOnGlobalFocusChange(object sender, ViewTreeObserver.GlobalFocusChangeEventArgs args)
        {
            // Null-conditional, so a layout without the controller view skips the button update
            // here.
            FocusController?.UpdateButtonsState(true, args);
        }

        /// <summary>
        /// Hook called from OnStart with the root and the focusable views; the base does nothing.
        /// </summary>
        public virtual void InitializeClickableViews(View view, List<View> views)
        {
            return;
        }
    }
}
