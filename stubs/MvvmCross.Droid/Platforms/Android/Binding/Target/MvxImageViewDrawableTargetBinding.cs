// Stand-in for MvvmCross.Platforms.Android.Binding.Target.MvxImageViewDrawableTargetBinding (MvvmCross 6.x): the
// image view's Drawable, shown with SetImageDrawable.
using System;
using Android.Widget;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxImageViewDrawableTargetBinding : MvxAndroidTargetBinding
    {
        public MvxImageViewDrawableTargetBinding(ImageView target) : base(target) { }

        public override Type TargetType => typeof(global::Android.Graphics.Drawables.Drawable);

        protected override void SetValueImpl(object target, object value)
            => ((ImageView)target).SetImageDrawable(value as global::Android.Graphics.Drawables.Drawable);
    }
}
