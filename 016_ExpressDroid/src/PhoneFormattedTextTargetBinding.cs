/*
 * A two-way MvvmCross binding for an EditText that keeps the caret in a sensible place when the
 * view model sends back reformatted phone text. Each AfterTextChanged event pushes the text typed
 * by the user to the view model. When the view model answers through SetValue, the previous value
 * is remembered first. SetValueImpl then works out a new caret index with cursorPosition, replaces
 * the text and restores the selection. The subscription flag ties SubscribeToEvents to Dispose, so
 * the handler is removed only when it was actually added.
 */
using Android.Text;
using Android.Views;
using Android.Widget;
using Express.Extensions;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using System.Linq;

namespace Express.Droid
{
    public class PhoneFormattedTextTargetBinding : MvvmCross.Platforms.Android.Binding.Target.MvxAndroidTargetBinding
    {
        private bool _subscribed;

        /// <summary>
        /// The value set before the latest one; SetValueImpl treats it as the old text. Both fields
        /// stay null until values arrive from the source.
        /// </summary>
        private string previousValue;
        private string currentValue;

        public PhoneFormattedTextTargetBinding(EditText target) : base(target)
        {
            if (target == null)
                MvxBindingLog.Error("Error - EditText is null in PhoneFormattedTextTargetBinding");
        }

        protected EditText EditTextControl
        {
            get
            {
                return Target as EditText;
            }
        }

        public override Type TargetType
        {
            get { return typeof(String); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override void SetValue(object value)
        {
            // The values must be shifted before base.SetValue, because that call leads to
            // SetValueImpl, which reads previousValue.
            previousValue = currentValue;
            currentValue = (string)value;
            base.SetValue(value);
        }

        protected override void SetValueImpl(object target, object value)
        {
            var oldText = previousValue;
            var newText = (string)value;
            var cp = EditTextControl.SelectionStart;
            var newCp = cursorPosition(oldText, newText, cp);
            EditTextControl.Text = newText;
            EditTextControl.SetSelection(newCp);
        }

        protected static int cursorPosition(string oldText, string newText, int currentCursorPosition)
        {
            // Null or empty text on either side returns the cursor as given, without clamping it
            // to the new length.
            if (string.IsNullOrEmpty(oldText) ||
                string.IsNullOrEmpty(newText))
            {
                return currentCursorPosition;
            }

            // Only a longer text counts as an insertion. Deletions and same-length replacements
            // fall through and return the cursor clamped to the new length.
            var inserted = newText.Length - oldText.Length > 0;

            var cp = (!inserted) ? currentCursorPosition + 1 : currentCursorPosition - 1;

            currentCursorPosition = Math.Min(currentCursorPosition, newText.Length);

            if (inserted)
            {
                var oldLength = Math.Min(cp, oldText.Length);
                var newLength = Math.Min(cp, newText.Length);
                var comparisonLength = Math.Min(oldLength, newLength);

                var stringBeforeOldCursor = oldText.Substring(0, comparisonLength);
                var stringBeforeNewCursor = newText.Substring(0, comparisonLength);
                var stringWithoutFormatting = stringBeforeOldCursor.Intersection(stringBeforeNewCursor);

                // The counted span runs from the end of the Intersection result up to the cursor.
                // For example, with newText "555-123", cursor 6 and an Intersection result of
                // length 3, the span is "-12". It holds one non-digit, so the caret moves to 7.
                var formatChars = newText.Substring(stringWithoutFormatting.Length, currentCursorPosition - stringWithoutFormatting.Length);
                var increaseInCursorPosition = formatChars.Count(c => !(Char.IsDigit(c)));
                return currentCursorPosition + increaseInCursorPosition;
            }

            return currentCursorPosition;
        }

        public override void SubscribeToEvents()
        {
            if (EditTextControl == null)
                return;

            EditTextControl.AfterTextChanged += EditTextOnAfterTextChanged;
            _subscribed = true;
        }

        private void EditTextOnAfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            FireValueChanged(EditTextControl.Text);
        }

        protected override void Dispose(bool isDisposing)
        {
            // The handler is detached only on an explicit dispose, and only if SubscribeToEvents
            // actually attached it.
            if (isDisposing && EditTextControl != null && _subscribed)
            {
                EditTextControl.AfterTextChanged -= EditTextOnAfterTextChanged;
                _subscribed = false;
            }

            base.Dispose(isDisposing);
        }
    }
}
