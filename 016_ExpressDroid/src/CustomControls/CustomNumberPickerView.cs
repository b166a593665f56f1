/*
 * Extends Android's NumberPicker with a list of integer-keyed labels and two lookups that
 * translate between a picker index and one of those pairs. ValueChangedManually fires only when a
 * caller invokes InvokeValueChangedManually, so it is separate from the picker's own change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Express.Droid.CustomControls
{
    /// <summary>
    /// Registers the Java peer of this class under the given Java name, which is the name layout
    /// XML must use to inflate it.
    /// </summary>
    [Register("mvvmcross.binding.droid.views.MvxNumberPicker")]
    class CustomNumberPickerView : NumberPicker
    {
        public event Action<int> ValueChangedManually;

        protected CustomNumberPickerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,
            transfer)
        {
        }

        public CustomNumberPickerView(Context context) : base(context)
        {
        }

        public CustomNumberPickerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomNumberPickerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public CustomNumberPickerView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Order matters here: positions in this sequence are the picker indexes used by both
        /// lookups, and each lookup enumerates the sequence again through ToArray.
        /// </summary>
        public IEnumerable<KeyValuePair<int, string>> Items { get; set; }

        public KeyValuePair<int, string> CurrentValue { get; set; }

        public void InvokeValueChangedManually(int newValue)
        {
            this.ValueChangedManually?.Invoke(newValue);
        }

        /// <summary>
        /// An out-of-range index throws inside the array access and, like a null Items, yields the
        /// pair (0, empty string). For example, index 2 of three items returns the third pair.
        /// </summary>
        public KeyValuePair<int, string> GetValueByIndex(int newValueIndex)
        {
            if (this.Items == null)
            {
                return new KeyValuePair<int, string>(0, string.Empty);
            }

            try
            {
                return this.Items.ToArray()[newValueIndex];
            }
            catch (Exception)
            {
                return new KeyValuePair<int, string>(0, string.Empty);
            }
        }

        /// <summary>
        /// Matches on both key and label through KeyValuePair equality. A null Items gives 0, while
        /// a pair that is not in the list gives -1 from Array.IndexOf.
        /// </summary>
        public int GetIndexByValue(KeyValuePair<int, string> value)
        {
            if (this.Items == null)
            {
                return 0;
            }

            try
            {
                return Array.IndexOf(this.Items.ToArray(), value);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
