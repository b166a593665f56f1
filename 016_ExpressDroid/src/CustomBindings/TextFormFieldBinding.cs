/*
 * Two-way binding between the text of a FormFieldView's EditText and a string in the view model.
 * Values from the view model are written straight into the EditText. User edits arrive through
 * AfterTextChanged, which moves the cursor back if it has jumped to the start and then sends the
 * text upward with FireValueChanged. _lastPosition keeps the cursor position from the previous
 * change.
 */
using Android;
using Android.Text;
using Android.Widget;
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;

namespace Express.Droid.CustomBindings
{
    public class TextFormFieldBinding : MvxAndroidTargetBinding
    {
        #region Fields
        private int _lastPosition;
        #endregion Fields

        #region Properties
        protected FormFieldView FormFieldView => (FormFieldView)Target;
        protected EditText EditTextControl { get; set; }

        public override Type TargetType => typeof(string);
        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;
        #endregion Properties

        #region Constructors
        public TextFormFieldBinding(FormFieldView formFieldView) : base(formFieldView)
        {
            EditTextControl = formFieldView.EditText;
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            EditTextControl.Text = (string)value;
        }

        public override void SubscribeToEvents()
        {
            if (EditTextControl == null)
                return;

            EditTextControl.AfterTextChanged += EditTextOnAfterTextChanged;
        }

        private void EditTextOnAfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            var position = _lastPosition;
            // When the cursor is at 0 after it was further along, it moves one place past its old
            // spot, capped at the text length: with _lastPosition 3 and the text "abcde" it goes
            // to 4, and with _lastPosition 5 it stays at 5.
            if (EditTextControl.SelectionStart == 0 && _lastPosition > 0)
            {
                if (position < EditTextControl.Text.Length)
                {
                    position += 1;
                }
                else
                {
                    position = EditTextControl.Text.Length;
                }

                EditTextControl.SetSelection(position);
            }

            _lastPosition = EditTextControl.SelectionStart;

            FireValueChanged(EditTextControl.Text);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && EditTextControl != null)
            {
                EditTextControl.AfterTextChanged -= EditTextOnAfterTextChanged;
            }

            base.Dispose(isDisposing);
        }
        #endregion Methods
    }
}
