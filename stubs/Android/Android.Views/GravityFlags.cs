// Stand-in for Xamarin's Android.Views.GravityFlags.
namespace Android.Views
{
    [System.Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17,
        Start = 8388611, End = 8388613, FillHorizontal = 7, FillVertical = 112, Fill = 119
    }
}
