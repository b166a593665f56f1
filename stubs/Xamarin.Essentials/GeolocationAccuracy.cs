// Stand-in for Xamarin.Essentials.GeolocationAccuracy.
namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }
}
