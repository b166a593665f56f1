// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.MvxBindingMode.
namespace Cirrious.MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }
}
