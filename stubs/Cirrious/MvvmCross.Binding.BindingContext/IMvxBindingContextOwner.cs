// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.BindingContext.IMvxBindingContextOwner.
namespace Cirrious.MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }
}
