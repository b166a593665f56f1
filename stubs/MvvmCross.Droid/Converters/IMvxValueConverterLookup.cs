// Stand-in for MvvmCross.Converters.IMvxValueConverterLookup (MvvmCross 6.x): finds a converter by name.
namespace MvvmCross.Converters
{
    public interface IMvxValueConverterLookup
    {
        IMvxValueConverter Find(string converterName);
    }
}
