// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.Target.MvxConvertingTargetBinding: converts the value to TargetType, then SetValueImpl.
using System;
using Cirrious.MvvmCross.Binding.ExtensionMethods;

namespace Cirrious.MvvmCross.Binding.Bindings.Target
{
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        protected MvxConvertingTargetBinding(object target) : base(target)
        {
        }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null)
                return;
            SetValueImpl(target, MvxTypeConversion.MakeSafeValue(TargetType, value));
        }

        protected abstract void SetValueImpl(object target, object value);
    }
}
