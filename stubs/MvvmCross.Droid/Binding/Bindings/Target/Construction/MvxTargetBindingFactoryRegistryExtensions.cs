// Stand-in for the MvvmCross 6.x extension IMvxTargetBindingFactoryRegistry.RegisterCustomBindingFactory<TView>(name, creator).
using System;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        public static void RegisterCustomBindingFactory<TView>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TView, IMvxTargetBinding> creator)
            where TView : class
        {
            registry.RegisterCustomBindingFactory(typeof(TView), customName, view => creator((TView)view));
        }
    }
}
