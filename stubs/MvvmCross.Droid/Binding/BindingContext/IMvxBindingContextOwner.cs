// Stand-in for MvvmCross.Binding.BindingContext.IMvxBindingContextOwner (MvvmCross 6.x).
namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }
}
