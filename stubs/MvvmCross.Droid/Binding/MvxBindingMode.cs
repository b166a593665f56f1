// Stand-in for MvvmCross.Binding.MvxBindingMode (MvvmCross 6.x).
namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default = 0,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }
}
