// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Droid.Target.MvxAndroidTargetBinding: base of Android view target bindings.
using Cirrious.MvvmCross.Binding.Bindings.Target;

namespace Cirrious.MvvmCross.Binding.Droid.Target
{
    public abstract class MvxAndroidTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target)
        {
        }
    }
}
