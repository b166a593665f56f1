// Stand-in for MvvmCross.Platforms.Android.Views.IMvxAndroidView (MvvmCross 6.x): an activity with a view model and a
// binding context.
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
    }
}
