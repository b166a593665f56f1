// Stand-in for Xamarin's Android.Content.PM.LaunchMode (an [Activity] attribute value).
namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}
