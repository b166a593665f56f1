// Stand-in machinery (MvvmCross 6.x MvxBindingSingletonCache): the converter and target-binding registries of the setup.
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;

namespace MvvmCross.Binding.BindingContext
{
    public static class MvxBindingServices
    {
        public static IMvxTargetBindingFactoryRegistry TargetRegistry =>
            Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve<IMvxTargetBindingFactoryRegistry>(out var registry) ? registry : Fallback;

        public static IMvxValueConverterLookup Converters =>
            Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve<IMvxValueConverterLookup>(out var lookup) ? lookup : null;

        private static readonly MvxTargetBindingFactoryRegistry Fallback = new MvxTargetBindingFactoryRegistry();
    }
}
