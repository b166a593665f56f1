// Stand-in for android.support.v4.app FragmentManager: runs transactions (the fragment's view is put into its container view),
// keeps the back stack, and moves fragments along with the activity's lifecycle (all in FragmentManagerBase).
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class FragmentManager : FragmentManagerBase<FragmentActivity, Fragment, FragmentManager, FragmentTransaction>
    {
        public FragmentManager(FragmentActivity activity) : this(activity, null) { }
        public FragmentManager(FragmentActivity activity, Fragment parent) : base(activity, parent) { DropsPendingOfGoneHost = true; }
        private protected override FragmentTransaction NewTransaction() => new FragmentTransaction(this);
    }
}
