// Stand-in for Plugin.CurrentActivity.ICurrentActivity.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }
}
