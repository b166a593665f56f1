// Stand-in for Xamarin.Essentials.BrowserLaunchMode.
namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }
}
