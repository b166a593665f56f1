// Stand-in for Xamarin's Android.App.DialogFragmentStyle.
namespace Android.App
{
    public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, Input = 3 }
}
