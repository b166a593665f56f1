/*
 * One-way binding that applies a TypefaceStyle to a TextView, for example one from
 * BooleanBoldTypefaceStyleValueConverter. SetTypeface gets the view's current typeface, so the
 * font family stays the same and only the style changes. The value must be a TypefaceStyle for the
 * cast.
 */
using Android.Graphics;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using System;

namespace Express.Droid.CustomBindings
{
    public class TextStyleTextViewBinding : MvxAndroidTargetBinding
    {
        #region Fields
        private readonly TextView _textView;
        #endregion Fields

        #region Constructors
        public TextStyleTextViewBinding(TextView textView) : base(textView)
        {
            _textView = textView;
        }
        #endregion Constructors

        #region Methods
        protected override void SetValueImpl(object target, object value)
        {
            var typeface = (TypefaceStyle)value;
            _textView.SetTypeface(_textView.Typeface, typeface);
        }

        public override Type TargetType => typeof(TypefaceStyle);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        #endregion Methods
    }
}
