// Stand-in for MvvmCross.Binding.Bindings.Target.MvxConvertingTargetBinding (MvvmCross 6.x): SetValue passes the value to
// SetValueImpl(target, value) while the target is alive; ValueChanged raised while a value is being set is suppressed
// (so a one-way-back write does not echo into the source).
namespace MvvmCross.Binding.Bindings.Target
{
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        private bool _isUpdatingTarget;

        protected MvxConvertingTargetBinding(object target) : base(target)
        {
        }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null)
                return;
            _isUpdatingTarget = true;
            try
            {
                SetValueImpl(target, value);
            }
            finally
            {
                _isUpdatingTarget = false;
            }
        }

        protected abstract void SetValueImpl(object target, object value);

        protected override void FireValueChanged(object newValue)
        {
            if (_isUpdatingTarget)
                return;
            base.FireValueChanged(newValue);
        }
    }
}
