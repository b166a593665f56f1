/*
 * Pushes a bool from the view model into FormFieldView.CurrentStatus. A value that is not a bool,
 * including null, or a target of any other type is ignored, and the status keeps its last value.
 */
using Express.Droid.CustomControls;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;

namespace Express.Droid.CustomBindings.FormFieldViewBinding
{
    internal class StatusFormFieldBinding : MvxAndroidTargetBinding
    {
        public StatusFormFieldBinding(FormFieldView target) : base(target)
        {
        }

        public override Type TargetType => typeof(bool);
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if (value is bool valueBool && target is FormFieldView formFieldView)
            {
                formFieldView.CurrentStatus = valueBool;
            }
        }
    }
}
