/*
 * Provides a previous, next and done bar that walks keyboard focus through the ordered list in
 * Views. An index into that list, _currentFocusPosition, is the shared state. The arrow buttons
 * and MoveFocusMessage move it up or down past disabled or zero-height entries; an EditText target
 * gets focus, caret and keyboard, and any other target is clicked. UpdateButtonsState resyncs the
 * index with the activity's focused view and enables each arrow only when a target exists in its
 * direction. The host must set Activity, Views and HideList before buttons or messages arrive,
 * since these paths use them without null checks.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Plugin.Messenger;
using Express.Droid.Views;
using Express.Messages;
using MvvmCross;
using MvvmCross.Platforms.Android.WeakSubscription;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

namespace Express.Droid.CustomControls
{
    public class FocusControllerView : FrameLayout
    {
        private string _text;
        private string _title;

        private ImageView _prevButton;
        private ImageView _nextButton;
        private TextView _doneButton;
        private TextView _titleTextView;

        /// <summary>
        /// Index into Views of the field treated as focused. Arrow navigation starts from here, and
        /// it is left unchanged when a looked-up view is not in the list.
        /// </summary>
        private int _currentFocusPosition;


        /// <summary>
        /// Direction of the most recent move, starting as Down and reused when a MoveFocusMessage
        /// arrives.
        /// </summary>
        private FocusSearchDirection _lastDirection;
        /// <summary>
        /// Holding this token keeps the messenger subscription to MoveFocusMessage alive for as
        /// long as this view lives.
        /// </summary>
        private MvxSubscriptionToken _token;

        private bool _showArrows = true;
        private bool _showTitle;


        public Activity Activity { get; set; }

        public List<View> Views { get; set; }

        public Action HideList { get; set; }

        public event EventHandler NextButtonClicked;
        public event EventHandler PrevButtonClicked;
        public event EventHandler DoneButtonClicked;
        public event EventHandler<UserGlobalFocusChangeEventArgs> EditTextButtonsStateUpdated;

        /// <summary>
        /// The setter writes straight to the done button, so Initialize must have run first.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                _doneButton.Text = _text;
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                _titleTextView.Text = _title;
            }
        }

        public bool IsKeyboardShown { get; set; }

        public bool ShowArrows
        {
            get { return _showArrows; }
            set
            {
                _showArrows = value;
                SetVisibility(_nextButton, _showArrows);
                SetVisibility(_prevButton, _showArrows);
            }
        }

        /// <summary>
        /// Showing the title hides both arrows and hiding it brings them back, because this setter
        /// also drives ShowArrows.
        /// </summary>
        public bool ShowTitle
        {
            get => _showTitle;
            set
            {
                _showTitle = value;
                ShowArrows = !_showTitle;
                SetVisibility(_titleTextView, _showTitle);
            }
        }


        /// <summary>
        /// Used when wrapping an existing Java object. It skips Initialize, so the button and title
        /// fields stay null.
        /// </summary>
        protected FocusControllerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,
            transfer)
        {
        }

        public FocusControllerView(Context context) : base(context)
        {
            Initialize(context);
        }

        public FocusControllerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public FocusControllerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
            Initialize(context);
        }

        public FocusControllerView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
            context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize(context);
        }

        /// <summary>
        /// Inflates the bar layout into this frame, wires the three buttons through weak
        /// subscriptions, and subscribes to MoveFocusMessage.
        /// </summary>
        private void Initialize(Context context)
        {
            var view = ((LayoutInflater) context.GetSystemService(Context.LayoutInflaterService)).Inflate(
                Resource.Layout.focus_controller_view, null);
            AddView(view);

            _nextButton = view.FindViewById<ImageView>(Resource.Id.next_button);
            _nextButton.WeakSubscribe(nameof(Click), NextButton_Click);

            _prevButton = view.FindViewById<ImageView>(Resource.Id.prev_button);
            _prevButton.WeakSubscribe(nameof(Click), PrevButton_Click);

            _doneButton = view.FindViewById<TextView>(Resource.Id.done_focus_button);
            _doneButton.WeakSubscribe(nameof(Click), DoneButton_Click);

            _titleTextView = view.FindViewById<TextView>(Resource.Id.focus_password_title_textview);

            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            _token = messenger.Subscribe<MoveFocusMessage>(OnMoveFocusMessage);

            _lastDirection = FocusSearchDirection.Down;
        }

        /// <summary>
        /// Listeners hear the event before focus moves, and the move also requests the keyboard.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            OnNextButtonClicked();
            MoveFocus(FocusSearchDirection.Down, true);
        }

        private void PrevButton_Click(object sender, EventArgs e)
        {
            OnPrevButtonClicked();
            MoveFocus(FocusSearchDirection.Up, true);
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            OnDoneButtonClicked();
            ClearFocusHideKeyboard();
        }

        /// <summary>
        /// Uses Gone rather than Invisible, so a hidden control takes no space in the bar.
        /// </summary>
        private void SetVisibility(View view, bool visibilityState)
        {
            if (view == null)
            {
                return;
            }

            view.Visibility = visibilityState ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Reads the focused view before hiding anything, so the same view goes to the keyboard
        /// hide and to LoseFocus. HideList must be assigned because it is called without a null
        /// check.
        /// </summary>
        public void ClearFocusHideKeyboard()
        {
            var view = this.Activity?.CurrentFocus;
            if (this.Activity is TabBarView tabbarView)
            {
                tabbarView.HideKeyboard(view);
            }

            this.HideList();
            this.LoseFocus(view);
        }

        /// <summary>
        /// EditText derives from TextView, so any TextView-based focus passes this check. Focus
        /// then moves to the header label found under the view's grandparent, which pulls it off
        /// the field.
        /// </summary>
        private void LoseFocus(View activityCurrentFocus)
        {
            if (!(activityCurrentFocus is EditText) && !(activityCurrentFocus is TextView))
            {
                return;
            }

            (activityCurrentFocus.Parent.Parent as View)?.FindViewById(Resource.Id.form_field_header_textview)?.RequestFocus();
        }

        /// <summary>
        /// Repeats the last arrow direction and requests the keyboard, as if that arrow had been
        /// tapped again.
        /// </summary>
        private void OnMoveFocusMessage(MoveFocusMessage message)
        {
            MoveFocus(_lastDirection, true);
        }

        public void UpdateCurrentPosition(int position)
        {
            _currentFocusPosition = position;
        }

        /// <summary>
        /// With userInput, the index comes from the activity's focused view, and it stays as it was
        /// if that view is not in Views. An EditText also closes the list and raises
        /// EditTextButtonsStateUpdated. The arrow states are recomputed in every case.
        /// </summary>
        public void UpdateButtonsState(bool userInput, ViewTreeObserver.GlobalFocusChangeEventArgs args = null)
        {
            if (userInput)
            {
                View activityCurrentFocus = Activity.CurrentFocus;

                _currentFocusPosition = GetViewPosition(activityCurrentFocus);
                if (activityCurrentFocus is EditText)
                {
                    HideList();
                    OnEditTextButtonsStateUpdated(true, args);
                }
            }

            _nextButton.Enabled = GetNextView(FocusSearchDirection.Down) != null;
            _prevButton.Enabled = GetNextView(FocusSearchDirection.Up) != null;
        }

        /// <summary>
        /// Compares by reference and returns the current index for null or unknown views, so the
        /// position never becomes -1.
        /// </summary>
        private int GetViewPosition(View view)
        {
            for (int i = 0; i < this.Views.Count; i++)
            {
                if (this.Views[i] == view)
                {
                    return i;
                }
            }

            return _currentFocusPosition;
        }

        /// <summary>
        /// When no target exists, the index stays put and nothing gets focus, but the arrows are
        /// still refreshed. The caret is placed at the end of the existing text.
        /// </summary>
        private void MoveFocus(FocusSearchDirection direction, bool showKeyboard)
        {
            _lastDirection = direction;
            var view = GetNextView(direction);
            _currentFocusPosition = GetViewPosition(view);
            var viewEdit = view as EditText;
            if (viewEdit != null)
            {
                HideList();
                viewEdit.RequestFocus();
                viewEdit.SetSelection(viewEdit.Text.Length);
                if (showKeyboard)
                {
                    ShowKeyboard(viewEdit);
                }
            }
            else if (view != null)
            {
                view.PerformClick();
            }

            UpdateButtonsState(false);
        }

        /// <summary>
        /// ToggleSoftInputFromWindow flips the keyboard state, so the IsKeyboardShown guard stops
        /// this call from closing a keyboard that is already open.
        /// </summary>
        public void ShowKeyboard(EditText view)
        {
            if (IsKeyboardShown)
            {
                return;
            }

            ((InputMethodManager) this.Activity.GetSystemService(Context.InputMethodService))
                ?.ToggleSoftInputFromWindow(view.WindowToken, ShowSoftInputFlags.Implicit, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Steps one place in the given direction, then keeps stepping while the candidate is
        /// disabled or has no visible height on screen. Example with four views at index 1 going
        /// Down: position 2 is tried, and if it is disabled, 3 is tried and returned when enabled
        /// and visible. From index 3, Down gives 4, which is out of bounds, so null comes back and
        /// the next arrow is disabled.
        /// </summary>
        private View GetNextView(FocusSearchDirection direction)
        {
            var rect = new Rect();
            var nextFocusPosition = _currentFocusPosition;

            nextFocusPosition = GetNextPosition(direction, nextFocusPosition);
            if (PositionOutOfBounds(direction, nextFocusPosition))
            {
                return null;
            }

            var nextCompoundView = this.Views[nextFocusPosition];
            if (nextCompoundView != null)
            {
                nextCompoundView.GetGlobalVisibleRect(rect);
            }

            // The bounds tests come first, so Views is never indexed past either end. When
            // stepping leaves the list, rect is not refreshed and the loop ends on the bounds
            // test.
            while ((nextFocusPosition >= 0 && nextFocusPosition < this.Views.Count &&
                    (!this.Views[nextFocusPosition].Enabled || rect.Height() == 0)))
            {
                nextFocusPosition = GetNextPosition(direction, nextFocusPosition);
                if (!PositionOutOfBounds(direction, nextFocusPosition))
                {
                    this.Views[nextFocusPosition].GetGlobalVisibleRect(rect);
                }
            }

            if (nextFocusPosition < 0 || nextFocusPosition > this.Views.Count - 1)
            {
                return null;
            }

            return this.Views[nextFocusPosition];
        }

        /// <summary>
        /// Going Up, only the lower bound matters; going Down, only the upper bound. Any other
        /// direction counts as out of bounds and never yields a target.
        /// </summary>
        private bool PositionOutOfBounds(FocusSearchDirection direction, int position)
        {
            switch (direction)
            {
                case FocusSearchDirection.Up:
                    return position < 0;
                case FocusSearchDirection.Down:
                    return position > this.Views.Count - 1;
            }

            return true;
        }

        private int GetNextPosition(FocusSearchDirection direction, int position)
        {
            switch (direction)
            {
                case FocusSearchDirection.Up:
                    return position - 1;
                case FocusSearchDirection.Down:
                    return position + 1;
            }

            return position;
        }

        protected virtual void OnNextButtonClicked()
        {
            NextButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPrevButtonClicked()
        {
            PrevButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnDoneButtonClicked()
        {
            DoneButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wraps the platform focus-change args together with the user-input flag for subscribers.
        /// </summary>
        protected virtual void OnEditTextButtonsStateUpdated(bool isUserInput,
            ViewTreeObserver.GlobalFocusChangeEventArgs focusChange)
        {
            var args = new UserGlobalFocusChangeEventArgs
            {
                IsUserInput = isUserInput,
                FocusChange = focusChange
            };
            EditTextButtonsStateUpdated?.Invoke(this, args);
        }
    }
}
