// Stand-in for MvvmCross.Platforms.Android.IMvxAndroidGlobals (MvvmCross 6.x): the application context.
namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidGlobals
    {
        global::Android.Content.Context ApplicationContext { get; }
    }
}
