// Stand-in for MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext (MvvmCross 6.x): a binding
// context that can inflate layouts and bind their MvxBind attributes.
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext, IMvxLayoutInflaterHolder
    {
        View BindingInflate(int resourceId, ViewGroup viewGroup);

        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }
}
