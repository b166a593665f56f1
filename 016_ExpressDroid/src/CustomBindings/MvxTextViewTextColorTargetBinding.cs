/*
 * Sets a TextView's text colour from either a System.Drawing.Color or an Android.Graphics.Color;
 * any other value leaves the colour unchanged.
 */
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;
using Android.Graphics;
using Color = Android.Graphics.Color;

namespace Express.Droid.CustomBindings
{
    public class MvxTextViewTextColorTargetBinding : MvxAndroidTargetBinding
    {
        #region Properties
        protected TextView TextView => (TextView)Target;
        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public override Type TargetType => typeof(System.Drawing.Color);
        #endregion Properties

        #region Constructors
        public MvxTextViewTextColorTargetBinding(TextView textView) : base(textView)
        {
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            // A System.Drawing.Color is rebuilt channel by channel into the Android colour type,
            // which the alias Color names here. An Android colour is applied as it is.
            if (!(value is System.Drawing.Color color))
            {
                if (!(value is Android.Graphics.Color xColor))
                    return;
                ((TextView)target).SetTextColor(xColor);
                return;
            }

            ((TextView)target).SetTextColor(Color.Argb(color.A, color.R, color.G, color.B));
        }
        #endregion Methods
    }
}
