// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry.
using System;

namespace Cirrious.MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class;
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }
}
