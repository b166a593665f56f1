// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.Color.Droid.BindingTargets.MvxTextViewTextColorBinding ("TextColor"):
// sets a text view's colour to the bound native colour.
using System;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Cirrious.MvvmCross.Plugins.Color.Droid.BindingTargets
{
    public class MvxTextViewTextColorBinding : MvxAndroidTargetBinding
    {
        public MvxTextViewTextColorBinding(TextView target) : base(target)
        {
        }

        public override Type TargetType
        {
            get { return typeof(Android.Graphics.Color); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            ((TextView)target).SetTextColor((Android.Graphics.Color)value);
        }
    }
}
