// Stand-in for MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry (MvvmCross 6.x): custom
// view-end bindings by view type and name.
using System;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory);

        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }
}
