// Stand-in for Android.Widget.ScrollState (AbsListView scroll states).
namespace Android.Widget
{
    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
}
