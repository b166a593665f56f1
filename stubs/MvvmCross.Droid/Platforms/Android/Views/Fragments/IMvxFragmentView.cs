// Stand-in for MvvmCross.Platforms.Android.Views.Fragments.IMvxFragmentView (MvvmCross 6.x): a fragment with a view model.
using MvvmCross.Binding.BindingContext;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public interface IMvxFragmentView : IMvxBindingContextOwner, IMvxView
    {
        string UniqueImmutableCacheTag { get; }
    }
}
