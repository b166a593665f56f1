// Stand-in for Xamarin.Essentials.NetworkAccess.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }
}
