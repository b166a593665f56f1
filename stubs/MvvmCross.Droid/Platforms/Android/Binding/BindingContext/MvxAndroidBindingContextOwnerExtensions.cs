// Stand-in for the MvvmCross 6.x Android binding-context-owner extensions: BindingInflate on an activity, fragment or
// view that owns an Android binding context.
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public static class MvxAndroidBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
        }

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
        }
    }
}
