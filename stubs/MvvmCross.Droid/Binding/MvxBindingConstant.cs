// Stand-in for MvvmCross.Binding.MvxBindingConstant (MvvmCross 6.x): the "no value" marker a converter may return.
namespace MvvmCross.Binding
{
    public static class MvxBindingConstant
    {
        public static readonly object UnsetValue = new object();
        public static readonly object DoNothing = new object();
    }
}
