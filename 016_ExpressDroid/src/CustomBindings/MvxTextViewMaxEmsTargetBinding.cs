/*
 * One-way binding that sets a TextView's maximum width in ems from an int, which limits how many
 * characters wide the text can grow. The value is unboxed directly, so it must be an int.
 */
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;

namespace Express.Droid.CustomBindings
{
    public class MvxTextViewMaxEmsTargetBinding : MvxAndroidTargetBinding
    {
        #region Properties
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public override Type TargetType => typeof(int);
        #endregion Properties

        #region Constructors
        public MvxTextViewMaxEmsTargetBinding(TextView textView) : base(textView)
        {
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            var maxAmount = (int)value;
            ((TextView)target).SetMaxEms(maxAmount);
        }
        #endregion Methods
    }
}
