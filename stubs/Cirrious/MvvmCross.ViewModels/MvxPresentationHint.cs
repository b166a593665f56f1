// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxPresentationHint.
namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxPresentationHint
    {
    }
}
