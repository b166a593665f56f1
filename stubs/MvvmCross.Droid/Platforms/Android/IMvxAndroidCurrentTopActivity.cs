// Stand-in for MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity (MvvmCross 6.x): the activity on top.
namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        global::Android.App.Activity Activity { get; }
    }
}
