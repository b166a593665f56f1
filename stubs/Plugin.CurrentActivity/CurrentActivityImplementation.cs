// Stand-in for Plugin.CurrentActivity's implementation: the activity the app last set.
using Android.App;

namespace Plugin.CurrentActivity
{
    public class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }
    }
}
