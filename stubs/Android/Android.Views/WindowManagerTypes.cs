// Stand-in for the android.view.WindowManager.LayoutParams window types.
namespace Android.Views
{
    public enum WindowManagerTypes { BaseApplication = 1, Application = 2, ApplicationPanel = 1000, ApplicationAttachedDialog = 1003, Toast = 2005 }
}
