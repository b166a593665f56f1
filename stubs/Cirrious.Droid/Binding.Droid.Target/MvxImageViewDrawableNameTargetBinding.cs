// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Droid.Target.MvxImageViewDrawableNameTargetBinding ("DrawableName"):
// shows the app's drawable of the bound name.
using System;
using Android.Widget;

namespace Cirrious.MvvmCross.Binding.Droid.Target
{
    public class MvxImageViewDrawableNameTargetBinding : MvxAndroidTargetBinding
    {
        public MvxImageViewDrawableNameTargetBinding(ImageView target) : base(target)
        {
        }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var imageView = (ImageView)target;
            var id = string.IsNullOrEmpty((string)value) ? 0 : imageView.Context.Resources.GetIdentifier((string)value, "drawable", imageView.Context.PackageName);
            if (id != 0)
                imageView.SetImageResource(id);
        }
    }
}
