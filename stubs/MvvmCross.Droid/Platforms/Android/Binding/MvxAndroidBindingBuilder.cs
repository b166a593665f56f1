// Stand-in for MvvmCross.Platforms.Android.Binding.MvxAndroidBindingBuilder (MvvmCross 6.x): the Android default
// bindings by view type and name (custom factories registered by the app win over these).
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platforms.Android.Binding.Target;

namespace MvvmCross.Platforms.Android.Binding
{
    public static class MvxAndroidBindingBuilder
    {
        /// <summary>
        /// Unlike MvvmCross, whose Android binding builder registers many more target bindings,
        /// this stub knows only these exact, case-sensitive names and gives null for any other name
        /// or view type.
        /// </summary>
        public static IMvxTargetBinding CreateDefault(object target, string name)
        {
            switch (name)
            {
                case "Text" when target is TextView textView:
                    return new MvxTextViewTextTargetBinding(textView);
                case "Checked" when target is CompoundButton button:
                    return new MvxCompoundButtonCheckedTargetBinding(button);
                case "Visibility" when target is View view:
                case "Visible" when target is View view2:
                case "Hidden" when target is View view3:
                    return new MvxViewVisibilityTargetBinding((View)target, name);
                case "Click" when target is View view:
                    return new MvxViewClickTargetBinding(view, false);
                case "LongClick" when target is View view:
                    return new MvxViewClickTargetBinding(view, true);
                case "DrawableId" when target is ImageView imageView:
                    return new MvxImageViewDrawableIdTargetBinding(imageView);
                case "Drawable" when target is ImageView imageView:
                    return new MvxImageViewDrawableTargetBinding(imageView);
                case "BackgroundColor" when target is View view:
                    return new MvxViewBackgroundColorTargetBinding(view);
            }
            return null;
        }
    }
}
