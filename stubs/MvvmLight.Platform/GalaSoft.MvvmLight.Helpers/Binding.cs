// Stand-in for GalaSoft.MvvmLight.Helpers.Binding (MvvmLight Android helpers): the untyped base the app keeps in lists.
namespace GalaSoft.MvvmLight.Helpers
{
    public abstract class Binding
    {
        public abstract void Detach();
    }
}
