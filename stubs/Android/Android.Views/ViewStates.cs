// Stand-in for Xamarin's Android.Views.ViewStates (visibility).
namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
}
