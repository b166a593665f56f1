// Stand-in for Xamarin's Android.App.Result (activity result codes).
namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
}
