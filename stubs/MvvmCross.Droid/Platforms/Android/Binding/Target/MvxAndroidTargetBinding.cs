// Stand-in for MvvmCross.Platforms.Android.Binding.Target.MvxAndroidTargetBinding (MvvmCross 6.x): base of Android view
// ends; values are set on the UI thread.
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public abstract class MvxAndroidTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target)
        {
        }

        protected IMvxAndroidGlobals AndroidGlobals { get; } = new MvxAndroidGlobals();

        private sealed class MvxAndroidGlobals : IMvxAndroidGlobals
        {
            public global::Android.Content.Context ApplicationContext => global::Android.App.Application.Context;
        }

        public override void SetValue(object value)
        {
            global::Android.Runtime.ActivityThread.RunOnUi(() => base.SetValue(value));
        }
    }
}
