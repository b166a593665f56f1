// Stand-in for the android.view.View SYSTEM_UI_FLAG_* values (View.SystemUiVisibility).
namespace Android.Views
{
    [System.Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4,
        LayoutStable = 256,
        LayoutHideNavigation = 512,
        LayoutFullscreen = 1024,
        Immersive = 2048,
        ImmersiveSticky = 4096
    }
}
