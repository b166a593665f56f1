/*
 * Loads a list of key/text pairs into a CustomNumberPickerView and then picks the entry to show.
 * The list is copied into Items, the wheel range and labels are rebuilt, and the selection is
 * restored from CurrentValue, whose key is read as a 1-based position.
 */
using Android.Widget;
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Express.Droid.CustomBindings.CustomNumberPickerBindings
{
    internal class CustomNumberPickerItemsBinding : MvxAndroidTargetBinding
    {
        #region Properties
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override Type TargetType => typeof(IEnumerable<KeyValuePair<int, string>>);
        #endregion Properties

        #region Constructors
        public CustomNumberPickerItemsBinding(CustomNumberPickerView target) : base(target)
        {
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value) // set values to UI
        {
            if (target == null || value == null ||
                !(target is CustomNumberPickerView customNumberPicker) ||
                !(value is IEnumerable<KeyValuePair<int, string>> pickerItems))
            {
                return;
            }

            // Value goes to 0 first so the current index stays inside whatever range the new list
            // gives.
            customNumberPicker.Value = 0;

            var items = pickerItems
                .ToList();
            customNumberPicker.Items = items;
            customNumberPicker.MinValue = 0;
            if (items.Count == 0)
            {
                customNumberPicker.SetDisplayedValues(null);
                customNumberPicker.MaxValue = 0;
                return;
            }

            // NumberPicker needs at least as many displayed values as its range holds, so when
            // shrinking MaxValue drops first, and when growing the longer label array goes in
            // first; going from 10 items to 3 sets MaxValue to 2 before the 3 labels.
            if (customNumberPicker.MaxValue > items.Count - 1)
            {
                customNumberPicker.MaxValue = items.Count - 1;
                customNumberPicker.SetDisplayedValues(items
                  .Select(i => i.Value)
                  .ToArray());
            }
            else
            {
                customNumberPicker.SetDisplayedValues(items
                    .Select(i => i.Value)
                    .ToArray());
                customNumberPicker.MaxValue = items.Count - 1;
            }
            customNumberPicker.WrapSelectorWheel = false;
            // A key outside 1..Count selects the last key minus one; otherwise the index is the
            // key minus one. With keys 1..3, a CurrentValue key of 2 gives index 1 and a key of 0
            // gives index 2.
            if (customNumberPicker.CurrentValue.Key + 1 > items.Count ||
                customNumberPicker.CurrentValue.Key < 1)
            {
                var index = items.Last().Key - 1;
                customNumberPicker.Value = index;
                customNumberPicker.InvokeValueChangedManually(index);
            }
            else
            {
                var index = customNumberPicker.CurrentValue.Key - 1;
                customNumberPicker.Value = index;
                customNumberPicker.InvokeValueChangedManually(index);
            }
        }
        #endregion Methods
    }
}
