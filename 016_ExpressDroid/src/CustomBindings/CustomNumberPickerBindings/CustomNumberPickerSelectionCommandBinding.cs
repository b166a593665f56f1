/*
 * Connects a bound command to the custom number picker. The picker's native ValueChanged event and
 * its ValueChangedManually event both feed RunCommand, which turns the new index into an item
 * through GetValueByIndex and runs the command only if it accepts that item. The binding engine
 * delivers the command through SetValueImpl, and Dispose detaches both handlers.
 */
using Android.Widget;
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using System.Windows.Input;

namespace Express.Droid.CustomBindings.CustomNumberPickerBindings
{
    /// <summary>
    /// Binds an ICommand to a CustomNumberPickerView: every value change, a user's or a manual
    /// one, runs the command with the picked key/value item as its parameter.
    /// </summary>
    internal class CustomNumberPickerSelectionCommandBinding : MvxAndroidTargetBinding
    {
        #region Fields
        /// <summary>
        /// Null until a value is bound, and null again if the bound value is not an ICommand;
        /// RunCommand then does nothing.
        /// </summary>
        private ICommand _command;
        #endregion Fields

        #region Properties
        /// <summary>
        /// OneWay means values flow from the view model to the picker only; nothing is pushed back.
        /// </summary>
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override Type TargetType => typeof(ICommand);
        #endregion Properties

        #region Constructors
        public CustomNumberPickerSelectionCommandBinding(CustomNumberPickerView target) : base(target)
        {
            target.ValueChanged += TargetValueChanged;
            // RunCommand already takes the new index as an int, so it can be attached to this
            // event directly.
            target.ValueChangedManually += RunCommand;
        }
        #endregion Constructors

        #region Methods
        private void TargetValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            RunCommand(e.NewVal);
        }

        private void RunCommand(int newValue)
        {
            // The pattern match both checks that the target is still a picker and yields it typed
            // for the lookup below.
            if (_command == null || !(Target is CustomNumberPickerView numberPicker))
                return;

            var item = numberPicker.GetValueByIndex(newValue);
            // When CanExecute returns false for the item, the change is dropped without any
            // signal.
            if (_command.CanExecute(item))
                _command.Execute(item);
        }

        protected override void SetValueImpl(object target, object value)
        {
            _command = value as ICommand;
        }

        protected override void Dispose(bool isDisposing)
        {
            // Handlers are removed only on an explicit dispose and only while the target is still
            // a picker.
            if (isDisposing && Target is CustomNumberPickerView numberPicker)
            {
                numberPicker.ValueChanged -= TargetValueChanged;
                numberPicker.ValueChangedManually -= RunCommand;
            }

            base.Dispose(isDisposing);
        }
        #endregion Methods
    }
}
