// Stand-in for MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatSetupHelper (MvvmCross 6.x): the AppCompat target
// bindings (Toolbar "Subtitle"; the others are AppCompat widget properties, which the registry binds by name).
using Android.Support.V7.Widget;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platforms.Android.Binding.Target;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public static class MvxAppCompatSetupHelper
    {
        public static void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterCustomBindingFactory<Toolbar>("Subtitle", toolbar => new MvxToolbarSubtitleBinding(toolbar));
        }

        private class MvxToolbarSubtitleBinding : MvxAndroidTargetBinding
        {
            public MvxToolbarSubtitleBinding(Toolbar target) : base(target) { }

            public override System.Type TargetType => typeof(string);

            protected override void SetValueImpl(object target, object value) => ((Toolbar)target).Subtitle = value?.ToString();
        }
    }
}
