// Stand-in for Xamarin's Android.Content.PM.ForegroundService.
namespace Android.Content.PM
{
    [System.Flags]
    public enum ForegroundService { TypeNone = 0, TypeDataSync = 1, TypeMediaPlayback = 2, TypeLocation = 8, TypeConnectedDevice = 16 }
}
