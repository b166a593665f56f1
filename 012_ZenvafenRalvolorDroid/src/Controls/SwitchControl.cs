/*
 * A two-button segmented switch: a horizontal layout splits its width evenly between a left and a
 * right Button, and the look of the pair shows one SwitchToggleState. Button clicks and outside
 * code both go through the State setter. The setter hands the requested state to ToggleSwitch,
 * which recolors the buttons according to the current state and returns the state to store; that
 * state can differ from the request. The isSelectedOnlyOne styled attribute is read once at
 * construction and picks between single-select and multi-select rules. StateChanged fires after
 * every assignment.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;
using Zenvafen.Ralvolor.Core.Enum;
using Zenvafen.Ralvolor.Droid.Helpers;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class SwitchControl : LinearLayout
    {
        /// <summary>
        /// Raised from the State setter with this control as sender and null event args, so
        /// handlers read State to learn the outcome.
        /// </summary>
        public event EventHandler StateChanged;
        public SwitchToggleState State
        {
            get { return _switchControlState; }
            // Every assignment, a button click included, runs ToggleSwitch and raises StateChanged
            // even when the stored state ends up unchanged, so handlers cannot treat the event as
            // proof of a change.
            set
            {
                _switchControlState = ToggleSwitch(value);
                if (StateChanged != null)
                {
                    StateChanged(this, null);
                }
            }
        }

        /// <summary>
        /// True means single-select mode: a request for Both never changes the state, None is
        /// refused from Disable, and tapping the side that is already on keeps it on.
        /// </summary>
        private readonly bool _isSelectedOnlyOne;
        private Button _leftButton;
        private Button _rightButton;
        /// <summary>
        /// Backing field for State; only Initialize and the return value of ToggleSwitch write it.
        /// </summary>
        private SwitchToggleState _switchControlState;

        public SwitchControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Reads the custom Switch styleable from the layout XML, and both constructors do the
            // same; a missing isSelectedOnlyOne attribute falls back to true, which is
            // single-select mode.
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.Switch);

            _isSelectedOnlyOne = a.GetBoolean(Resource.Styleable.Switch_isSelectedOnlyOne, true);
            Initialize();
        }

        public SwitchControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.Switch);

            _isSelectedOnlyOne = a.GetBoolean(Resource.Styleable.Switch_isSelectedOnlyOne, true);

            Initialize();
        }

        /// <summary>
        /// Reads and writes the left button's label directly; both constructors create the buttons
        /// in Initialize first, so the button is never null here.
        /// </summary>
        public string SwitchLeftText
        {
            get { return _leftButton.Text; }
            set { _leftButton.Text = value; }
        }

        public string SwitchRightText
        {
            get { return _rightButton.Text; }
            set { _rightButton.Text = value; }
        }

        /// <summary>
        /// Builds the two buttons in code. Each gets width 0 and weight 1 against a WeightSum of 2,
        /// so each takes exactly half the width whatever its text length.
        /// </summary>
        private void Initialize()
        {
            Orientation = Android.Widget.Orientation.Horizontal;
            WeightSum = 2f;

            _leftButton = new Button(Context);
            _leftButton.Click += LeftButtonClickListener;
            _leftButton.LayoutParameters = new LayoutParams(0, LayoutParams.MatchParent, 1.0f);
            _leftButton.SetTextSize(ComplexUnitType.Px, DimensionHelper.MediumTextSize);
            _leftButton.Gravity = Android.Views.GravityFlags.Center;
            // Only the bottom gets padding, ResolutionHelper.ToPixel(2) pixels; the other three
            // sides are zero.
            _leftButton.SetPadding(0,0,0, ResolutionHelper.ToPixel(2));

            _rightButton = new Button(Context);
            _rightButton.Click += RightButtonClickListener;
            _rightButton.LayoutParameters = new LayoutParams(0, LayoutParams.MatchParent, 1.0f);
            _rightButton.SetTextSize(ComplexUnitType.Px, DimensionHelper.MediumTextSize);
            _rightButton.Gravity = Android.Views.GravityFlags.Center;
            _rightButton.SetPadding(0, 0, 0, ResolutionHelper.ToPixel(2));

            AddView(_leftButton);
            AddView(_rightButton);

            Disable();
            // The field is assigned directly instead of through State, so construction neither
            // runs ToggleSwitch nor raises StateChanged.
            _switchControlState = SwitchToggleState.Disable;
        }

        /// <summary>
        /// A click only requests a side and ToggleSwitch decides the result; in multi-select mode,
        /// for example, a Left click while Left is on turns it off to None.
        /// </summary>
        private void LeftButtonClickListener(object sender, EventArgs e)
        {
            State = SwitchToggleState.Left;
        }

        private void RightButtonClickListener(object sender, EventArgs e)
        {
            State = SwitchToggleState.Right;
        }

        /// <summary>
        /// Maps the pair (current state, requested state) to the state to store and repaints only
        /// the buttons whose look changes. Disable always wins and resets both buttons to the
        /// default drawables. From Disable both sides are painted explicitly; from other states
        /// only the affected side is repainted, relying on the other side already looking right.
        /// The result may differ from the request: in multi-select mode, with Left on, a Right
        /// request yields Both.
        /// </summary>
        private SwitchToggleState ToggleSwitch(SwitchToggleState value)
        {
            if (value == SwitchToggleState.Disable)
            {
                Disable();
                return value;
            }

            switch (_switchControlState)
            {
                case SwitchToggleState.Disable:
                    switch (value)
                    {
                        // In single-select mode None and Both are refused from Disable by
                        // returning the current state unchanged.
                        case SwitchToggleState.None:
                            if (_isSelectedOnlyOne)
                            {
                                return _switchControlState;
                            }
                            DeactivateLeft();
                            DeactivateRight();
                            return value;
                        case SwitchToggleState.Both:
                            if (_isSelectedOnlyOne)
                            {
                                return _switchControlState;
                            }
                            ActivateLeft();
                            ActivateRight();
                            return value;
                        case SwitchToggleState.Left:
                            ActivateLeft();
                            DeactivateRight();
                            return value;
                        // Right leaves through break to the return below, which returns value like
                        // the other cases.
                        case SwitchToggleState.Right:
                            ActivateRight();
                            DeactivateLeft();
                            break;
                    }
                    return value;
                // From None both sides already look deactivated, so only one side needs painting;
                // a repeated None request falls through to the final return.
                case SwitchToggleState.None:
                    switch (value)
                    {
                        case SwitchToggleState.Both:
                            if (_isSelectedOnlyOne)
                            {
                                return _switchControlState;
                            }
                            ActivateLeft();
                            ActivateRight();
                            return value;
                        case SwitchToggleState.Left:
                            ActivateLeft();
                            return value;
                        case SwitchToggleState.Right:
                            ActivateRight();
                            return value;
                    }
                    break;
                // Tapping a side while both are on turns that side off and stores the opposite
                // side: tapping Left gives Right.
                case SwitchToggleState.Both:
                    switch (value)
                    {
                        case SwitchToggleState.None:
                            DeactivateLeft();
                            DeactivateRight();
                            return value;
                        case SwitchToggleState.Left:
                            DeactivateLeft();
                            return SwitchToggleState.Right;
                        case SwitchToggleState.Right:
                            DeactivateRight();
                            return SwitchToggleState.Left;
                    }
                    break;
                case SwitchToggleState.Left:
                    switch (value)
                    {
                        case SwitchToggleState.None:
                            DeactivateLeft();
                            DeactivateRight();
                            return value;
                        case SwitchToggleState.Both:
                            if (_isSelectedOnlyOne)
                            {
                                return _switchControlState;
                            }
                            ActivateRight();
                            return value;
                        // Tapping the side that is already on: single-select keeps it on,
                        // multi-select turns it off and gives None.
                        case SwitchToggleState.Left:
                            if (_isSelectedOnlyOne)
                            {
                                return _switchControlState;
                            }
                            DeactivateLeft();
                            return SwitchToggleState.None;
                        // Single-select swaps sides and repaints both; multi-select adds Right to
                        // Left and gives Both.
                        case SwitchToggleState.Right:
                            if (_isSelectedOnlyOne)
                            {
                                DeactivateLeft();
                                ActivateRight();
                                return SwitchToggleState.Right;
                            }
                            ActivateRight();
                            return SwitchToggleState.Both;
                    }
                    break;
                // Mirror of the Left case with the sides swapped.
                case SwitchToggleState.Right:
                    switch (value)
                    {
                        case SwitchToggleState.None:
                            DeactivateLeft();
                            DeactivateRight();
                            return value;
                        case SwitchToggleState.Both:
                            if (_isSelectedOnlyOne)
                            {
                                return _switchControlState;
                            }
                            ActivateLeft();
                            return value;
                        case SwitchToggleState.Left:
                            if (_isSelectedOnlyOne)
                            {
                                DeactivateRight();
                                ActivateLeft();
                                return SwitchToggleState.Left;
                            }
                            ActivateLeft();
                            return SwitchToggleState.Both;
                        case SwitchToggleState.Right:
                            if (_isSelectedOnlyOne)
                            {
                                return _switchControlState;
                            }
                            DeactivateRight();
                            return SwitchToggleState.None;
                    }
                    break;
            }
            // Any request not handled above, such as repeating BothActive, ends up here and
            // keeps the current state, as the visuals are not changed.
            return _switchControlState;
        }

        /// <summary>
        /// The look of the Disable state: default drawables with the disabled text color on both
        /// buttons.
        /// </summary>
        private void Disable()
        {
            _leftButton.SetTextColor(ColorHelper.DisableColor);
            _leftButton.SetBackgroundResource(Resource.Drawable.ToggleSwitchLeftStateDefault);

            _rightButton.SetTextColor(ColorHelper.DisableColor);
            _rightButton.SetBackgroundResource(Resource.Drawable.ToggleSwitchRightStateDefault);
        }

        /// <summary>
        /// Off look for the left side: inactive text color with the ToggleSwitchLeftStateDisabled
        /// drawable.
        /// </summary>
        private void DeactivateLeft()
        {
            _leftButton.SetTextColor(ColorHelper.InactiveColor);
            _leftButton.SetBackgroundResource(Resource.Drawable.ToggleSwitchLeftStateDisabled);
        }

        private void DeactivateRight()
        {
            _rightButton.SetTextColor(ColorHelper.InactiveColor);
            _rightButton.SetBackgroundResource(Resource.Drawable.ToggleSwitchRightStateDisabled);
        }

        /// <summary>
        /// On look: white text, with the ToggleSwitchLeftStateInactive drawable in single-select
        /// mode and ToggleSwitchLeftStateActive otherwise.
        /// </summary>
        private void ActivateLeft()
        {
            _leftButton.SetTextColor(ColorHelper.WhiteFontColor);
            _leftButton.SetBackgroundResource(_isSelectedOnlyOne ? Resource.Drawable.ToggleSwitchLeftStateInactive : Resource.Drawable.ToggleSwitchLeftStateActive);
        }

        private void ActivateRight()
        {
            _rightButton.SetTextColor(ColorHelper.WhiteFontColor);
            _rightButton.SetBackgroundResource(_isSelectedOnlyOne ? Resource.Drawable.ToggleSwitchRightStateInactive : Resource.Drawable.ToggleSwitchRightStateActive);
        }
    }
}
