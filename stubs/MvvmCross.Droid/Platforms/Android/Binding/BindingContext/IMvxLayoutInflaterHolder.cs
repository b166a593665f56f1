// Stand-in for MvvmCross.Platforms.Android.Binding.BindingContext.IMvxLayoutInflaterHolder (MvvmCross 6.x).
using Android.Views;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }
}
