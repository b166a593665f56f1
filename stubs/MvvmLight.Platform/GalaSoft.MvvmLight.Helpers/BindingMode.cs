// Stand-in for GalaSoft.MvvmLight.Helpers.BindingMode (MvvmLight Android helpers).
namespace GalaSoft.MvvmLight.Helpers
{
    public enum BindingMode
    {
        Default,
        OneTime,
        OneWay,
        TwoWay
    }
}
