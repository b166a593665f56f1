// Stand-in for android.app FragmentManager: runs transactions (the fragment's view is put into its container view),
// keeps the back stack, and moves fragments along with the activity's lifecycle (all in FragmentManagerBase).
using Android.Runtime;

namespace Android.App
{
    public class FragmentManager : FragmentManagerBase<Activity, Fragment, FragmentManager, FragmentTransaction>
    {
        public FragmentManager(Activity activity) : this(activity, null) { }
        public FragmentManager(Activity activity, Fragment parent) : base(activity, parent) { }
        private protected override FragmentTransaction NewTransaction() => new FragmentTransaction(this);
    }
}
