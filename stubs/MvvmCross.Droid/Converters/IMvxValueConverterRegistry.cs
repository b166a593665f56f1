// Stand-in for MvvmCross.Converters.IMvxValueConverterRegistry (MvvmCross 6.x): converters by name.
namespace MvvmCross.Converters
{
    public interface IMvxValueConverterRegistry : IMvxValueConverterLookup
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }
}
