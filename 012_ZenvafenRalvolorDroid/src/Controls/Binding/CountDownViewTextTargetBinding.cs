/*
 * MvvmCross target binding that copies a bound string into a CountDownView's Text. It is one-way
 * by default, so values flow only from the view model to the view.
 */
using System;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Zenvafen.Ralvolor.Droid.Controls.Binding
{
    /// <summary>
    /// One-way binding of "Text" on a CountDownView: sets its Text.
    /// </summary>
    public class CountDownViewTextTargetBinding : MvxAndroidTargetBinding
    {
        public CountDownViewTextTargetBinding(CountDownView view) : base(view)
        {
        }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var view = (CountDownView)target;
            // A plain cast with no conversion: null passes, and a value that is not a string
            // throws InvalidCastException.
            view.Text = (string)value;
        }
    }
}
