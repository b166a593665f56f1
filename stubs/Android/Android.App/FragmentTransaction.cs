// Stand-in for android.app FragmentTransaction: collects add/replace/remove/show/hide; Commit runs them on the UI queue
// (all in FragmentTransactionBase, shared with the support and androidx fragments).
using Android.Runtime;

namespace Android.App
{
    public class FragmentTransaction : FragmentTransactionBase<Activity, Fragment, FragmentManager, FragmentTransaction>
    {
        internal FragmentTransaction(FragmentManager manager) : base(manager) { }
    }
}
