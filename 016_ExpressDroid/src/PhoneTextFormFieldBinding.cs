/*
 * A two-way MvvmCross binding between a string property and the EditText inside a FormFieldView.
 * User edits flow through AfterTextChanged to FireValueChanged. View-model values enter through
 * SetValue, which records the previous and current strings before base.SetValue reaches
 * SetValueImpl. SetValueImpl writes the text and uses CursorPosition to place the cursor from the
 * old text, the new text and the current selection. SubscribeToEvents and Dispose attach and
 * detach the text handler, using _subscribed to track it.
 */
using System;
using System.Linq;
using Android.Text;
using Android.Widget;
using Express.Droid.CustomControls;
using Express.Extensions;
using MvvmCross;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using Java.Lang;

namespace Express.Droid
{
    public class PhoneTextFormFieldBinding : MvxAndroidTargetBinding
    {
        private bool _subscribed;
        /// <summary>
        /// These two fields hold the last two values from SetValue, so SetValueImpl can compare the
        /// prior value with the new one.
        /// </summary>
        private string _previousValue;
        private string _currentValue;

        public PhoneTextFormFieldBinding(FormFieldView formFieldView)
            : base (formFieldView)
        {
            if (formFieldView == null)
            {
                MvxBindingLog.Error("Error - EditText is null in PhoneFormattedTextTargetBinding");
                return;
            }

            // If formFieldView is null, the return above leaves EditTextControl null, and
            // SubscribeToEvents then does nothing.
            EditTextControl = formFieldView.EditTextField.FindViewById<EditText>(Resource.Id.FormFieldViewEditTextField);
        }

        protected FormFieldView FormFieldView
        {
            get { return (FormFieldView)Target; }
        }

        protected EditText EditTextControl { get; set; }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override void SetValue(object value)
        {
            // The shift must happen before base.SetValue, because SetValueImpl reads
            // _previousValue.
            _previousValue = _currentValue;
            _currentValue = (string)value;
            base.SetValue(value);
        }

        protected override void SetValueImpl(object target, object value)
        {
            var previousValue = _previousValue;
            var newValue = (string)value;
            var currentPos = EditTextControl.SelectionStart;
            // The cursor is computed before the Text assignment replaces the text the selection
            // refers to.
            var newCursPos = CursorPosition(previousValue, newValue, currentPos);

            EditTextControl.Text = newValue;
            EditTextControl.SetSelection(newCursPos);
        }

        protected static int CursorPosition(string oldText, string newText, int currentCursorPosition)
        {
            // With an empty old or new value, the cursor stays where it was.
            if (string.IsNullOrEmpty(oldText) || string.IsNullOrEmpty(newText))
            {
                return currentCursorPosition;
            }

            var charAdded = newText.Length - oldText.Length > 0;
            int position = charAdded ? currentCursorPosition + 1 : currentCursorPosition - 1;
            // Clamped so the cursor cannot pass the end of the new text. When text shrinks, for
            // example with a cursor at 8 and a new length of 6, the result is 6.
            currentCursorPosition = System.Math.Min(currentCursorPosition, newText.Length);

            if (charAdded)
            {
                var l1Pos = System.Math.Min(position, oldText.Length);
                var l2Pos = System.Math.Min(position, newText.Length);
                var min = System.Math.Min(l1Pos, l2Pos);

                var firstLeftSide = oldText.Substring(0, min);
                var secondLeftSide = newText.Substring(0, min);

                var leftSideIntersection = firstLeftSide.Intersection(secondLeftSide);

                var prefixLength = System.Math.Min(leftSideIntersection.Length, currentCursorPosition);
                // For example, with newText "(555) 1234", cursor 6 and an intersection of length
                // 3, this substring is "5) ". Its two non-digits move the cursor to 8.
                var textBetweenLastOkIndexAndCursorPosition = newText.Substring(prefixLength, currentCursorPosition - prefixLength);

                return currentCursorPosition + textBetweenLastOkIndexAndCursorPosition.Count(c => !char.IsDigit(c));
            }

            return currentCursorPosition;
        }

        public override void SubscribeToEvents()
        {
            if (EditTextControl == null)
            {
                return;
            }

            EditTextControl.AfterTextChanged += EditTextOnAfterTextChanged;
            _subscribed = true;
        }

        private void EditTextOnAfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // The cursor is left where the user edited before the value is pushed to the view
            // model; SetValueImpl then places it again.

            // Here the target binding part, "FireValueChanged" fires value change events
            FireValueChanged(EditTextControl.Text);
        }

        protected override void Dispose(bool isDisposing)
        {
            // Unsubscribes only if SubscribeToEvents actually attached the handler.
            if (isDisposing && EditTextControl != null && _subscribed)
            {
                EditTextControl.AfterTextChanged -= EditTextOnAfterTextChanged;
                _subscribed = false;
            }

            base.Dispose(isDisposing);
        }
    }
}
