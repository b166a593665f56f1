/*
 * Two-way binding between the selected entry of a CustomNumberPickerView and a KeyValuePair<int,
 * string> in the view model. Toward the UI, SetValueImpl turns the pair into a wheel index. From
 * the UI, the picker's own ValueChanged event and the custom ValueChangedManually event both carry
 * an index, which SetNewCurrentValue turns back into a pair, stores in CurrentValue and sends to
 * the view model.
 */
using Android.Widget;
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using System.Collections.Generic;

namespace Express.Droid.CustomBindings.CustomNumberPickerBindings
{
    internal class CustomNumberPickerCurrentItemBinding : MvxAndroidTargetBinding
    {
        #region Properties
        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override Type TargetType => typeof(KeyValuePair<int, string>);
        #endregion Properties

        #region Constructors
        public CustomNumberPickerCurrentItemBinding(CustomNumberPickerView target) : base(target)
        {
            target.ValueChanged += TargetValueChanged;
            target.ValueChangedManually += TargetOnValueChangedManually;
        }
        #endregion Constructors

        #region Methods
        private void TargetOnValueChangedManually(int newValue)
        {
            SetNewCurrentValue(newValue);
        }

        private void TargetValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            SetNewCurrentValue(e.NewVal);
        }

        /// <summary>
        /// Both handlers pass a wheel index rather than a key: GetValueByIndex maps it to the pair,
        /// which is stored on the view before FireValueChanged sends the same value upward.
        /// </summary>
        private void SetNewCurrentValue(int newValue)
        {
            if (!(Target is CustomNumberPickerView customNumberPickerView))
                return;
            customNumberPickerView.CurrentValue = customNumberPickerView.GetValueByIndex(newValue);
            FireValueChanged(customNumberPickerView.CurrentValue);
        }

        protected override void SetValueImpl(object target, object value) //set value to UI
        {
            // Does nothing unless the value is a pair and the target is the custom picker.
            if (!(value is KeyValuePair<int, string> initialValue) || !(target is CustomNumberPickerView numberPicker))
                return;

            numberPicker.Value = numberPicker.GetIndexByValue(initialValue);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Both handlers are removed so the picker stops calling into a disposed binding.
                var numberPicker = Target as CustomNumberPickerView;
                if(numberPicker != null)
                {
                    numberPicker.ValueChanged -= TargetValueChanged;
                    numberPicker.ValueChangedManually -= TargetOnValueChangedManually;
                }
            }

            base.Dispose(isDisposing);
        }
        #endregion Methods
    }
}
